// Plain stand-in for the PlayFab SDK (PlayFab.ClientModels): common bases of requests and results.
namespace PlayFab.SharedModels
{
    public class PlayFabRequestCommon
    {
    }

    public class PlayFabResultCommon
    {
        public PlayFabRequestCommon Request;
        public object CustomData;
    }
}

namespace PlayFab.ClientModels
{
    public class EmptyResponse : PlayFab.SharedModels.PlayFabResultCommon
    {
    }
}
