// Plain stand-in for the PlayFab SDK (PlayFab namespace): the client API. Every call goes to the
// in-process PlayFabLocalServer; callbacks arrive as the SDK delivers them, on a later frame (posted to
// the caller's SynchronizationContext when there is one, else run at once).
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab.Internal;
using PlayFab.SharedModels;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        public static bool IsClientLoggedIn()
        {
            return PlayFabLocalServer.Instance.IsLoggedIn;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/LoginWithCustomID", request, resultCallback, errorCallback, customData, false, true, server => server.LoginWithCustomId(request));
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/LoginWithFacebook", request, resultCallback, errorCallback, customData, false, true, server => server.LoginWithFacebook(request));
        }

        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/LinkCustomID", request, resultCallback, errorCallback, customData, true, false, server => server.LinkCustomId(request));
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/LinkFacebookAccount", request, resultCallback, errorCallback, customData, true, false, server => server.LinkFacebook(request));
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/GetPlayerCombinedInfo", request, resultCallback, errorCallback, customData, true, false, server => server.GetPlayerCombinedInfo(request));
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/GetUserData", request, resultCallback, errorCallback, customData, true, false, server => server.GetUserData(request));
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/UpdateUserData", request, resultCallback, errorCallback, customData, true, false, server => server.UpdateUserData(request));
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/GetTitleData", request, resultCallback, errorCallback, customData, true, false, server => server.GetTitleData(request));
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/GetCatalogItems", request, resultCallback, errorCallback, customData, true, false, server => server.GetCatalogItems(request));
        }

        public static void GetPlayerProfile(GetPlayerProfileRequest request, Action<GetPlayerProfileResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/GetPlayerProfile", request, resultCallback, errorCallback, customData, true, false, server => server.GetPlayerProfile(request));
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/UpdateUserTitleDisplayName", request, resultCallback, errorCallback, customData, true, false, server => server.UpdateDisplayName(request));
        }

        public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/UpdateAvatarUrl", request, resultCallback, errorCallback, customData, true, false, server => server.UpdateAvatarUrl(request));
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/UpdatePlayerStatistics", request, resultCallback, errorCallback, customData, true, false, server => server.UpdateStatistics(request));
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/GetLeaderboard", request, resultCallback, errorCallback, customData, true, false, server => server.GetLeaderboard(request));
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/GetLeaderboardAroundPlayer", request, resultCallback, errorCallback, customData, true, false, server => server.GetLeaderboardAroundPlayer(request));
        }

        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/WritePlayerEvent", request, resultCallback, errorCallback, customData, true, false, server => server.WritePlayerEvent(request));
        }

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/ValidateGooglePlayPurchase", request, resultCallback, errorCallback, customData, true, false, server => server.ValidateGooglePlayPurchase(request));
        }

        public static void ValidateIOSReceipt(ValidateIOSReceiptRequest request, Action<ValidateIOSReceiptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/ValidateIOSReceipt", request, resultCallback, errorCallback, customData, true, false, server => server.ValidateIOSReceipt(request));
        }

        /// <summary>
        /// customData reaches both results and errors, but every public method drops extraHeaders
        /// before this point. The SDK sends those headers along with the HTTP request.
        /// </summary>
        private static void Call<TResult>(string endpoint, PlayFabRequestCommon request, Action<TResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData, bool needsLogin, bool needsTitleId,
            Func<PlayFabLocalServer, TResult> handler) where TResult : PlayFabResultCommon
        {
            // Only PlayFabSettings.TitleId is checked, and request.TitleId is neither read nor
            // filled in. The SDK's login calls first set request.TitleId from the settings when it
            // is null, and throw TitleNotSet only when both are empty.
            if (needsTitleId && string.IsNullOrEmpty(PlayFabSettings.TitleId))
            {
                throw new PlayFabException(PlayFabExceptionCode.TitleNotSet, "Must have PlayFabSettings.TitleId set to call this method");
            }
            if (needsLogin && !IsClientLoggedIn())
            {
                throw new PlayFabException(PlayFabExceptionCode.NotLoggedIn, "Must be logged in to call this method");
            }
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            TResult result = null;
            PlayFabError error = null;
            try
            {
                result = handler(PlayFabLocalServer.Instance);
                result.Request = request;
                result.CustomData = customData;
            }
            catch (PlayFabLocalServer.ServerError e)
            {
                error = new PlayFabError
                {
                    ApiEndpoint = endpoint,
                    HttpCode = 400,
                    HttpStatus = "BadRequest",
                    Error = e.Code,
                    ErrorMessage = e.Message,
                    CustomData = customData
                };
            }

            CallbackDispatcher.Post(() =>
            {
                if (error == null)
                {
                    resultCallback?.Invoke(result);
                }
                else
                {
                    errorCallback?.Invoke(error);
                }
            });
        }
    }
}
