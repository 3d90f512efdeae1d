namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// Why an in-app purchase failed: the platform store's reasons plus the two of validation.
    /// </summary>
    public enum InAppPurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
        ValidationDeclined,
        ReceiptAlreadyUsed
    }
}
