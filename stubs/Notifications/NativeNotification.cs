// Stand-in for the native local-notification plugin (NativeNotificationLib): logs what it would schedule.
using System.Collections.Generic;
using UnityEngine;

namespace NativeNotificationLib
{
    public static class NativeNotification
    {
        public static void CreateNotification(int id, string smallIcon, string largeIcon, string title, string text,
            Dictionary<string, string> extraData, bool vibrate, Color color, bool sound, string soundName,
            bool autoCancel, float delaySeconds)
        {
            Debug.Log("Notification " + id + " scheduled in " + delaySeconds + " s: " + title + " - " + text);
        }
    }
}
