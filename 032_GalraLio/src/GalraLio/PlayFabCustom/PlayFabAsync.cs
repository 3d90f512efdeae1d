/*
 * Wraps PlayFab client calls, which report through success and error callbacks, as awaitable
 * tasks. Most methods create a TaskCompletionSource, start the request, complete the task from the
 * success callback and fault it with a PlayFabException built from the error, so awaiting callers
 * receive failures as exceptions. The two login methods never fault: they return a
 * PlayFabLoginResult holding either the login result or the error. Event logging is
 * fire-and-forget and discards the response. SetSettings puts the title id into PlayFabSettings,
 * which the client requests read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;

namespace GalraLio.PlayFabCustom
{
    public class PlayFabAsync
    {
        /// <summary>
        /// Title id copied into PlayFabSettings by SetSettings.
        /// </summary>
        private const string TitleId = "YOUR_PLAYFAB_TITLE_ID";

        public static void SetSettings()
        {
            PlayFabSettings.TitleId = TitleId;
        }

        /// <summary>
        /// Spaces in the event name become underscores, so "level up" is sent as "level_up". Each
        /// tuple becomes one body entry keyed by its first item. A duplicate key makes ToDictionary
        /// throw before the try block, so that exception reaches the caller. The callbacks are
        /// empty, so a failed write goes unnoticed.
        /// </summary>
        public static void LogEvent(string log, params (string, string)[] fields)
        {
            WriteClientPlayerEventRequest playerEvent = new WriteClientPlayerEventRequest()
            {
                EventName = log.Replace(" ", "_"),
                Body = fields.ToDictionary(tuple => tuple.Item1, tuple => (object) tuple.Item2)
            };

            // Only exceptions thrown synchronously by the call are caught. One whose message
            // contains "Must be logged in" is swallowed, and any other is logged.
            try
            {
                PlayFabClientAPI.WritePlayerEvent(playerEvent, 
                    response => {}, error => {});
            }
            catch (Exception e) when (e.Message.Contains("Must be logged in"))
            {
                
            }
            catch (Exception e)
            {
                Debug.LogError($"Exception in log event: {e.Message}\n{e.StackTrace}");
            }
        }
        
        /// <summary>
        /// Works like LogEvent but takes Tuple instances instead of value tuples, with the same
        /// duplicate-key and silent-failure behaviour.
        /// </summary>
        public static void LogEventWithParams(string log, params Tuple<string,string>[] fields)
        {
            WriteClientPlayerEventRequest playerEvent = new WriteClientPlayerEventRequest()
            {
                EventName = log.Replace(" ", "_"),
                Body = fields.ToDictionary(tuple => tuple.Item1, tuple => (object) tuple.Item2)
            };

            try
            {
                PlayFabClientAPI.WritePlayerEvent(playerEvent, 
                    response => {}, error => {});
            }
            catch (Exception e) when (e.Message.Contains("Must be logged in"))
            {
                
            }
            catch (Exception e)
            {
                Debug.LogError($"Exception in log event: {e.Message}\n{e.StackTrace}");
            }
        }

        /// <summary>
        /// With no logged-in client this returns an empty string and sends no request; otherwise it
        /// returns the profile's display name.
        /// </summary>
        public static async Task<string> GetDisplayName()
        {
            if (!PlayFabClientAPI.IsClientLoggedIn())
            {
                return string.Empty;
            }
            
            // The task finishes only when one of the two callbacks fires, which turns the callback
            // API into something a caller can await.
            var tcs = new TaskCompletionSource<string>();  
            PlayFabClientAPI.GetPlayerProfile(new GetPlayerProfileRequest(),
                result => tcs.SetResult(result.PlayerProfile.DisplayName),
                error => tcs.SetException(new PlayFabException(error)));
            
            return await tcs.Task;
        }
        
        /// <summary>
        /// There is no login check here, so a call made before login fails through the error
        /// callback as a faulted task.
        /// </summary>
        public static async Task<UpdateUserTitleDisplayNameResult> UpdateDisplayName(string name)
        {
            var tcs = new TaskCompletionSource<UpdateUserTitleDisplayNameResult>();  
            PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest()
                {
                    DisplayName = name
                },
                result => tcs.SetResult(result),
                error => tcs.SetException(new PlayFabException(error)));
            
            return await tcs.Task;
        }

        /// <summary>
        /// CreateAccount makes an unknown custom id register a new player, and the response also
        /// carries read-only user data, title data and account info. Errors are placed in the
        /// result instead of being thrown; callers check IsOk.
        /// </summary>
        public static async Task<PlayFabLoginResult> LoginWithCustomId(string id)
        {
            var tcs = new TaskCompletionSource<PlayFabLoginResult>();

            var request = new LoginWithCustomIDRequest()
            {
                CreateAccount = true,
                CustomId = id,
                InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                {
                    GetUserReadOnlyData = true,
                    GetTitleData = true,
                    GetUserAccountInfo = true
                }
            };
            
            PlayFabClientAPI.LoginWithCustomID(request,
                result => tcs.SetResult(new PlayFabLoginResult()
                {
                    Result = result
                }), 
                error => tcs.SetResult(new PlayFabLoginResult()
                {
                    Error = error
                }));
            
            return await tcs.Task;
        }
        
        /// <summary>
        /// forceRelink is sent as the request's ForceLink flag. A failure faults the task with a
        /// PlayFabException.
        /// </summary>
        public static async Task<LinkFacebookAccountResult> LinkFacebook(string token, bool forceRelink)
        {
            var tcs = new TaskCompletionSource<LinkFacebookAccountResult>();
            PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest()
                {AccessToken = token, ForceLink = forceRelink},
                result => tcs.SetResult(result),
                error => tcs.SetException(new PlayFabException(error)));

            return await tcs.Task;
        }

        /// <summary>
        /// Same pattern as LinkFacebook, for a custom id.
        /// </summary>
        public static async Task<LinkCustomIDResult> LinkCustomId(string id, bool forceRelink)
        {
            var tcs = new TaskCompletionSource<LinkCustomIDResult>();
            PlayFabClientAPI.LinkCustomID(new LinkCustomIDRequest()
                    {CustomId = id, ForceLink = forceRelink},
                result => tcs.SetResult(result),
                error => tcs.SetException(new PlayFabException(error)));

            return await tcs.Task;
        }
        
        /// <summary>
        /// Unlike LoginWithCustomId, the caller chooses whether to create an account, and the
        /// inventory is also requested. With createAccount false, an unknown account comes back as
        /// an Error, which AccountNotFound can detect.
        /// </summary>
        public static async Task<PlayFabLoginResult> LoginWithFacebook(string token, bool createAccount)
        {
            var tcs = new TaskCompletionSource<PlayFabLoginResult>();

            PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest()
                {
                    CreateAccount = createAccount,
                    AccessToken = token,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserInventory = true,
                        GetUserReadOnlyData = true,
                        GetTitleData = true,
                        GetUserAccountInfo = true
                    }
                },
                result => tcs.SetResult(new PlayFabLoginResult()
                {
                    Result = result
                }), 
                error => tcs.SetResult(new PlayFabLoginResult()
                {
                    Error = error
                }));

            return await tcs.Task;
        }
        
        /// <summary>
        /// A null data argument leaves Data null, so a call such as UpdateUserData(null, "a") only
        /// removes key a. When no keys are passed, keysToRemove is an empty array rather than null,
        /// so the request carries an empty removal list.
        /// </summary>
        public static async Task<UpdateUserDataResult> UpdateUserData(Dictionary<string, string> data = null, params string[] keysToRemove)
        {
            var tcs = new TaskCompletionSource<UpdateUserDataResult>();
            try
            {
                PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest()
                    {
                        Data = data,
                        KeysToRemove = keysToRemove?.ToList()
                    },
                    result => tcs.SetResult(result),
                    error => tcs.SetException(new PlayFabException(error)));
            }   
            catch (Exception e)
            {
                // A synchronous exception is put into the task instead of being thrown, so callers
                // see both kinds of failure through await.
                tcs.SetException(e);
            }
            return await tcs.Task;
        }
        
        /// <summary>
        /// The cast selects the params overload with a null array, so Keys stays null and the
        /// request has no key filter, rather than an empty list.
        /// </summary>
        public static Task<GetUserDataResult> GetUserData()
        {
            return GetUserData((string[]) null);
        }

        public static async Task<GetUserDataResult> GetUserData(params string[] keys)
        {
            var tcs = new TaskCompletionSource<GetUserDataResult>();
            PlayFabClientAPI.GetUserData(new GetUserDataRequest()
                {
                    Keys = keys?.ToList()
                },
                result => tcs.SetResult(result),
                error => tcs.SetException(new PlayFabException(error)));
            return await tcs.Task;
        }

        public static async Task<GetPlayerCombinedInfoResult> GetPlayerCombinedInfo()
        {
            var tcs = new TaskCompletionSource<GetPlayerCombinedInfoResult>();
            PlayFabClientAPI.GetPlayerCombinedInfo(new GetPlayerCombinedInfoRequest()
                {
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserData = true,
                        GetUserAccountInfo = true
                    }
                },
                result => tcs.SetResult(result),
                error => tcs.SetException(new PlayFabException(error)));
            return await tcs.Task;
        }

        /// <summary>
        /// This always reads the catalog version named "Grid".
        /// </summary>
        public static async Task<GetCatalogItemsResult> GetCatalog()
        {
            var tcs = new TaskCompletionSource<GetCatalogItemsResult>();
            PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest()
                {
                    CatalogVersion = "Grid"
                },
                result => tcs.SetResult(result),
                error => tcs.SetException(new PlayFabException(error)));
            return await tcs.Task;
        }

        /// <summary>
        /// Unlike GetUserData, keys is never null-checked here, so an explicit null array makes
        /// ToList throw before any request is sent.
        /// </summary>
        public static async Task<GetTitleDataResult> GetTitleData(params string[] keys)
        {
            var tcs = new TaskCompletionSource<GetTitleDataResult>();
            PlayFabClientAPI.GetTitleData(new GetTitleDataRequest()
                {
                    Keys = keys.ToList()
                },
                result => tcs.SetResult(result),
                error => tcs.SetException(new PlayFabException(error)));
            return await tcs.Task;
        }

        /// <summary>
        /// Each tuple becomes one StatisticUpdate; for example, Tuple("score", 120) sends statistic
        /// score with value 120. An empty argument list sends an empty statistics list.
        /// </summary>
        public static async Task<UpdatePlayerStatisticsResult> UpdateStatistics(params Tuple<string, int>[] values)
        {
            var tcs = new TaskCompletionSource<UpdatePlayerStatisticsResult>();
            List<StatisticUpdate>
                statistics = values.Select(tuple => new StatisticUpdate()
                {
                    StatisticName = tuple.Item1, 
                    Value = tuple.Item2
                }).ToList();
            
            PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest()
                {
                    Statistics = statistics
                },
                result => tcs.SetResult(result),
                error => tcs.SetException(new PlayFabException(error)));
            return await tcs.Task;
        }

        /// <summary>
        /// n is sent as MaxResultsCount, which limits how many top entries of the named statistic
        /// are returned.
        /// </summary>
        public static async Task<GetLeaderboardResult> GetLeaderboardTop(string name, int n)
        {
            var tcs = new TaskCompletionSource<GetLeaderboardResult>();
            PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest()
                {
                    StatisticName = name,
                    MaxResultsCount = n
                },
                result => tcs.SetResult(result),
                error => tcs.SetException(new PlayFabException(error)));
            return await tcs.Task;
        }
        
        /// <summary>
        /// The request asks for one entry, so the result holds only the calling player's position
        /// on the statistic.
        /// </summary>
        public static async Task<GetLeaderboardAroundPlayerResult> GetLeaderboardAroundMe(string name)
        {
            var tcs = new TaskCompletionSource<GetLeaderboardAroundPlayerResult>();
            PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
                {
                    StatisticName = name,
                    MaxResultsCount = 1
                },
                result => tcs.SetResult(result),
                error => tcs.SetException(new PlayFabException(error)));
            return await tcs.Task;
        }
        
        /// <summary>
        /// This method is not async and returns the completion source's task directly. Its type is
        /// the non-generic Task, so the bool used to complete it is hidden from callers.
        /// </summary>
        public static Task UpdateDisplayUrl(string url)
        {
            var tcs = new TaskCompletionSource<bool>();  
            PlayFabClientAPI.UpdateAvatarUrl(new UpdateAvatarUrlRequest
                {
                    ImageUrl = url
                },
                result => tcs.SetResult(true),
                error => tcs.SetException(new PlayFabException(error)));
            
            return tcs.Task;
        }
        
        /// <summary>
        /// Like GetDisplayName, this returns an empty string when no client is logged in.
        /// ShowAvatarUrl asks for the avatar URL in the profile, and a missing profile or URL gives
        /// an empty string.
        /// </summary>
        public static async Task<string> GetDisplayUrl()
        {
            if (!PlayFabClientAPI.IsClientLoggedIn())
            {
                return string.Empty;
            }
            
            var tcs = new TaskCompletionSource<string>();  
            PlayFabClientAPI.GetPlayerProfile(new GetPlayerProfileRequest()
                {
                    ProfileConstraints = new PlayerProfileViewConstraints
                    {
                        ShowAvatarUrl = true
                    }
                },
                result => tcs.SetResult(result.PlayerProfile?.AvatarUrl ?? string.Empty),
                error => tcs.SetException(new PlayFabException(error)));
            
            return await tcs.Task;
        }
        
        /// <summary>
        /// Outcome of a login. The login methods above set exactly one of Result and Error, and
        /// IsOk is true when Result is set.
        /// </summary>
        public class PlayFabLoginResult
        {
            public LoginResult Result { get; set; }
            public PlayFabError Error { get; set; }

            public bool IsOk => Result != null;
            /// <summary>
            /// Error.Error is read whenever Result is null, which relies on the login callbacks
            /// setting Error in that case.
            /// </summary>
            public bool AccountNotFound => Result == null && Error.Error == PlayFabErrorCode.AccountNotFound;
        }
    }
}
