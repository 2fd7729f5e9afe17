/// <summary>
/// What buying a special offer's product does; OfferContent.OnPurchaseSuccess switches on it.
/// </summary>
public enum ProductActionType
{
    UnlockWeapon,
    UnlockScope,
    UnlockMuzzle,
    AddIAP
}
