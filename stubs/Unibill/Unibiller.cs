// Stand-in for Unibill's in-app billing: the store answers unpaid, so a purchase never completes by itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unibill
{
    public class PurchasableItem
    {
        public PurchasableItem(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }

    public class PurchaseEvent
    {
        public PurchaseEvent(PurchasableItem item)
        {
            PurchasedItem = item;
        }

        public PurchasableItem PurchasedItem { get; private set; }
    }

    public static class Unibiller
    {
        static readonly List<PurchasableItem> items = new List<PurchasableItem>();
        static readonly List<PurchasableItem> pending = new List<PurchasableItem>();

        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

        public static PurchasableItem[] AllPurchasableItems
        {
            get { return items.ToArray(); }
        }

        public static void Initialise()
        {
            Debug.Log("Unibill: initialised, no store connected");
        }

        // The catalogue is every id asked for so far.
        public static PurchasableItem GetPurchasableItemById(string id)
        {
            PurchasableItem item = items.Find(i => i.Id == id);
            if (item == null)
            {
                item = new PurchasableItem(id);
                items.Add(item);
            }
            return item;
        }

        public static void initiatePurchase(PurchasableItem item, string developerPayload = "")
        {
            if (item == null) return;
            Debug.Log("Unibill: purchase of " + item.Id + " started, waiting for payment");
            pending.Add(item);
        }

        // Test-only: completes a pending purchase of that id as if it were paid. No game or host path calls it.
        public static bool CompletePurchaseForTest(string id)
        {
            PurchasableItem item = pending.Find(i => i.Id == id);
            if (item == null) return false;
            pending.Remove(item);
            if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item));
            return true;
        }
    }
}

namespace Unibill.Impl
{
    internal static class Placeholder
    {
    }
}
