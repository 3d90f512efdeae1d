namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// Outcome of a receipt check. The validator's names for a failed check and a reused receipt
    /// are the same codes the store reacts to (UnknownError, ReceiptAlreadyUsed).
    /// </summary>
    public enum InAppValidateStatusCode
    {
        Success = 0,

        /// <summary>
        /// The receipt did not validate: the purchase fails and nothing is given.
        /// </summary>
        UnknownError = 1,
        FailedToValidate = UnknownError,

        /// <summary>
        /// The validation service failed, not the receipt: the item is given.
        /// </summary>
        InternalServerError = 2,

        /// <summary>
        /// The receipt was used before: the purchase is closed and nothing is given.
        /// </summary>
        ReceiptAlreadyUsed = 3,
        ValidationFailedAlreadyUsed = ReceiptAlreadyUsed,

        /// <summary>
        /// The receipt held nothing to check: the purchase stays pending.
        /// </summary>
        ValidationFailedReceiptEmpty = 4
    }
}
