// Plain stand-in for the PlayFab SDK (PlayFab namespace): thrown by the client API when it cannot send a call.
using System;

namespace PlayFab
{
    public enum PlayFabExceptionCode
    {
        NotLoggedIn,
        TitleNotSet,
        BuildError,
        AuthContextRequired
    }

    public class PlayFabException : Exception
    {
        public readonly PlayFabExceptionCode Code;
        public readonly PlayFabError Error;

        public PlayFabException(PlayFabExceptionCode code, string message) : base(message)
        {
            Code = code;
        }

        public PlayFabException(PlayFabError error) : base(error != null ? error.GenerateErrorReport() : "PlayFab error")
        {
            Error = error;
        }
    }
}
