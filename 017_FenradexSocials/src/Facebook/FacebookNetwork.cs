/*
 * Adapts the Facebook Unity SDK to the SocialNetwork base class by turning each callback-based FB
 * call into a Task through a TaskCompletionSource completed inside the callback. Login makes sure
 * the SDK is initialized and reuses an existing session when its granted permissions cover
 * requestedPermissions; otherwise it shows the read-permission login. Most failure callbacks also
 * log out of Facebook, and none of them faults the returned task. User data is cached after the
 * first successful "/me" request. PlayFab login and linking pass on the current access token.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Facebook.Unity;
using UnityEngine;

namespace Fenradex.Socials.Facebook
{
    public class FacebookNetwork : SocialNetwork
    {
        /// <summary>
        /// TryLoginAsync compares the granted permissions against this list before it reuses an
        /// existing session.
        /// </summary>
        private readonly string[] requestedPermissions = { "public_profile" };
        /// <summary>
        /// Set only by a successful "/me" fetch; once set, GetUserDataAsync returns it without a
        /// request.
        /// </summary>
        private UserData userData;
        public override SocialNetworkType Type => SocialNetworkType.Facebook;
        public override bool IsLoggedIn => FB.IsLoggedIn;

        protected override async Task<bool> InitializeInternalAsync()
        {
            if (FB.IsInitialized)
            {
                return true;
            }

            var tcs = new TaskCompletionSource<bool>();

            // The task completes when Init calls back, with whatever FB.IsInitialized reports at
            // that moment.
            FB.Init(delegate { tcs.SetResult(FB.IsInitialized); });

            return await tcs.Task;
        }

        /// <summary>
        /// Checks the token by requesting "/me"; a null, cancelled or failed result logs out, sets
        /// State to LoggedOut and yields false.
        /// </summary>
        public override Task<bool> ValidateLogin()
        {
            var tcs = new TaskCompletionSource<bool>();

            FB.API("/me", HttpMethod.GET, delegate(IGraphResult result)
            {
                if (result != null && !result.Cancelled && result.Error == null)
                {
                    Debug.Log("Facebook validated");
                    tcs.SetResult(true);
                }
                else
                {
                    Debug.Log("Facebook IS NOT validated, logging out");
                    FB.LogOut();
                    State = SocialNetworkState.LoggedOut;
                    tcs.SetResult(false);
                }
            });

            return tcs.Task;
        }

        public override Task<Texture2D> GetAvatar(string userId)
        {
            var tcs = new TaskCompletionSource<Texture2D>();

            // A failed picture request yields a null texture rather than a faulted task.
            FB.API("/" + userId + "/picture?type=large", HttpMethod.GET, delegate(IGraphResult result)
            {
                if (result != null && !result.Cancelled && result.Texture != null)
                {
                    tcs.SetResult(result.Texture);
                }
                else
                {
                    Debug.LogError("Facebook: 'GET /user/picture' request failed: " + (result != null ? result.Error : string.Empty) + ".");
                    tcs.SetResult(null);
                }
            });

            return tcs.Task;
        }

        protected override async Task<bool> TryLoginAsync()
        {
            // InitializeAsync runs only when the SDK is not yet initialized; if it reports false,
            // login throws.
            if (!FB.IsInitialized && !await InitializeAsync())
            {
                throw new System.Exception("Facebook: Could not login, initialization failed");
            }

            if (FB.IsLoggedIn)
            {
                // A session is reused only if every requested permission is granted, e.g. granted
                // ["email"] lacks "public_profile" and falls through to the login dialog.
                List<string> fetchedPermissions = await FetchPermissions();
                if (requestedPermissions.All(permission => fetchedPermissions.Contains(permission)))
                {
                    Debug.Log("Facebook: all permissions are correct");
                    return true;
                }
            }

            var tcs = new TaskCompletionSource<bool>();

            FB.LogInWithReadPermissions(requestedPermissions, delegate(ILoginResult res)
            {
                // An error logs out and yields false; no error but still not logged in is treated
                // as a player cancel.
                if (res.Error != null)
                {
                    Debug.Log("Facebook: Error Response: "+res.Error+"\n");

                    FB.LogOut();
                    tcs.SetResult(false);
                }
                else if (!FB.IsLoggedIn)
                {
                    Debug.Log("Facebook: Login canceled by Player.");

                    FB.LogOut();
                    tcs.SetResult(false);
                }
                else
                {
                    Debug.Log("Facebook: Logged in.");
                    tcs.SetResult(true);
                }
            });

            return await tcs.Task;
        }

        public override async Task<UserData> GetUserDataAsync()
        {
            if (userData != null)
            {
                return userData;
            }

            // Tries to log in first when needed and throws if that fails.
            if (!FB.IsLoggedIn && !await TryLoginAsync())
            {
                throw new System.Exception("Facebook: Could not fetch user data, login failed");
            }

            var tcs = new TaskCompletionSource<UserData>();

            // Only the id and name fields are requested; id is read unconditionally and name only
            // if present.
            FB.API("/me?fields=id,name", HttpMethod.GET, delegate(IGraphResult result)
            {
                if (result != null && result.Error == null && !result.Cancelled && result.ResultDictionary != null)
                {
                    Debug.LogFormat("Facebook: Got information about me.");
                    var resultData = result.ResultDictionary;

                    userData = new UserData(resultData["id"].ToString());

                    if (resultData.ContainsKey("name"))
                    {
                        userData.name = resultData["name"].ToString();
                    }

                    tcs.SetResult(userData);
                }
                else
                {
                    Debug.LogError("Facebook: 'GET /me' request failed: " + (result != null ? result.Error : null) + ".");
                    // The caller receives null, and the Facebook session is then logged out.
                    tcs.SetResult(null);
                    FB.LogOut();
                }
            });

            return await tcs.Task;
        }

        /// <summary>
        /// Returns the names of granted permissions, or an empty list when not logged in or when
        /// the request errors, which also logs out.
        /// </summary>
        private async Task<List<string>> FetchPermissions()
        {
            if (!FB.IsLoggedIn)
            {
                return new List<string>();
            }

            var tcs = new TaskCompletionSource<List<string>>();

            FB.API("/me/permissions", HttpMethod.GET, res =>
            {
                if (res.Error != null)
                {
                    FB.LogOut();
                    tcs.SetResult(new List<string>());
                }
                else if (!res.Cancelled && res.ResultDictionary != null)
                {
                    List<string> validPermissions = new List<string>();
                    // Each entry holds "permission" and "status", and only "granted" ones are
                    // kept, e.g. public_profile granted and email declined gives
                    // ["public_profile"].
                    List<object> permissions = (List<object>)res.ResultDictionary["data"];

                    foreach (Dictionary<string, object> perm in permissions)
                    {
                        if (perm["status"].Equals("granted"))
                        {
                            validPermissions.Add(perm["permission"].ToString());
                        }
                    }

                    tcs.SetResult(validPermissions);
                }
                else
                {
                    // A cancelled request or one with no result dictionary falls back to the
                    // current token's permissions, or an empty list when there is no token.
                    tcs.SetResult(AccessToken.CurrentAccessToken?.Permissions.ToList() ?? new List<string>());
                }
            });

            return await tcs.Task;
        }

        public override Task<GalraLio.PlayFabCustom.PlayFabAsync.PlayFabLoginResult> LoginToPlayFab(bool createAccount)
        {
            // Reads AccessToken.CurrentAccessToken directly, so Facebook must already be logged
            // in.
            return GalraLio.PlayFabCustom.PlayFabAsync.LoginWithFacebook(AccessToken.CurrentAccessToken.TokenString, createAccount);
        }

        public override Task LinkAccountToPlayFab(bool forceRelink)
        {
            return GalraLio.PlayFabCustom.PlayFabAsync.LinkFacebook(AccessToken.CurrentAccessToken.TokenString, forceRelink);
        }
    }
}
