// Plain stand-in for the PlayFab SDK (PlayFab namespace): the error codes the local server answers with.
namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        Unknown = 1,
        ConnectionError = 2,
        Success = 0,
        InvalidParams = 1000,
        AccountNotFound = 1001,
        InvalidTitleId = 1004,
        NotAuthenticated = 1074,
        LinkedAccountAlreadyClaimed = 1012,
        InvalidReceipt = 1079,
        ReceiptAlreadyUsed = 1080,
        NameNotAvailable = 1058,
        ProfaneDisplayName = 1144,
        StatisticNotFound = 1129,
        ReceiptIsEmpty = 1343,
        LinkedIdentifierAlreadyClaimed = 1184,
        NotImplemented = 1515
    }
}
