// Plain stand-in for the Facebook SDK (Facebook.Unity): a local user whose id and name come from the
// environment variables FB_USER_ID / FB_USER_NAME (defaults "local-user" / "Local Player"). The player is
// logged in only after LogInWithReadPermissions is called (and until LogOut); the Graph API answers
// /me, /me/permissions and /{id}/picture for that user. App events and purchases are recorded
// (LoggedAppEvents, for tests) and written to the console. Callbacks arrive on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Init ignores its hide-Unity delegate and auth response and needs no app id. Login shows no
    /// dialog, is never cancelled and always succeeds with the permissions asked for, or
    /// public_profile when none are given. The Graph API is answered inside the process rather than
    /// by Facebook's servers, so nothing goes over the network.
    /// </summary>
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public sealed class LoggedAppEvent
    {
        public string Name { get; }
        public float? ValueToSum { get; }
        public IReadOnlyDictionary<string, object> Parameters { get; }

        internal LoggedAppEvent(string name, float? valueToSum, Dictionary<string, object> parameters)
        {
            Name = name;
            ValueToSum = valueToSum;
            Parameters = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
        }

        public override string ToString()
        {
            return Name + (ValueToSum.HasValue ? " (" + ValueToSum + ")" : "") +
                   (Parameters.Count > 0 ? " {" + string.Join(", ", Parameters.Select(p => p.Key + "=" + p.Value)) + "}" : "");
        }
    }

    public static class FB
    {
        internal const string TokenPrefix = "local-fb-token:";

        private static readonly object gate = new object();
        private static readonly List<LoggedAppEvent> loggedAppEvents = new List<LoggedAppEvent>();
        private static readonly List<string> grantedPermissions = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static string AppId { get; private set; } = "local-app";

        internal static string UserId => Environment.GetEnvironmentVariable("FB_USER_ID") is string id && id.Length > 0 ? id : "local-user";

        internal static string UserName => Environment.GetEnvironmentVariable("FB_USER_NAME") is string name && name.Length > 0 ? name : "Local Player";

        /// <summary>Stand-in only: the app events and purchases logged so far, oldest first.</summary>
        public static IReadOnlyList<LoggedAppEvent> LoggedAppEvents
        {
            get { lock (gate) return loggedAppEvents.ToList(); }
        }

        /// <summary>Stand-in only: back to a fresh SDK (not initialised, logged out, nothing recorded).</summary>
        public static void ResetStandIn()
        {
            lock (gate)
            {
                loggedAppEvents.Clear();
                grantedPermissions.Clear();
            }
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Later(() => onInitComplete?.Invoke());
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("Facebook object is not yet loaded.  Did you call FB.Init()?");
            }
            var requested = permissions?.ToList() ?? new List<string> { "public_profile" };
            lock (gate)
            {
                foreach (var permission in requested.Where(p => !grantedPermissions.Contains(p)))
                {
                    grantedPermissions.Add(permission);
                }
            }
            var token = new AccessToken(TokenPrefix + UserId, UserId, DateTime.UtcNow.AddDays(60), grantedPermissions.ToList(), DateTime.UtcNow);
            AccessToken.CurrentAccessToken = token;
            Later(() => callback?.Invoke(new LoginResult(token)));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            lock (gate)
            {
                grantedPermissions.Clear();
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("Facebook object is not yet loaded.  Did you call FB.Init()?");
            }
            var result = Answer(query ?? string.Empty, method);
            Later(() => callback?.Invoke(result));
        }

        public static void ActivateApp()
        {
            Record(new LoggedAppEvent("fb_mobile_activate_app", null, null));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Record(new LoggedAppEvent(logEvent, valueToSum, parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            var withCurrency = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
            withCurrency["fb_currency"] = currency ?? "USD";
            Record(new LoggedAppEvent("fb_mobile_purchase", logPurchase, withCurrency));
        }

        private static GraphResult Answer(string query, HttpMethod method)
        {
            if (!IsLoggedIn)
            {
                return GraphResult.Failed("An active access token must be used to query information about the current user.");
            }
            if (method != HttpMethod.GET)
            {
                return GraphResult.Failed("The local Facebook stand-in answers only GET requests.");
            }

            string path = query.Split('?')[0].TrimEnd('/');
            string me = UserId;
            if (path == "/me" || path == "me" || path == "/" + me)
            {
                var fields = new Dictionary<string, object> { { "id", me }, { "name", UserName } };
                return GraphResult.Succeeded(fields, null);
            }
            if (path == "/me/permissions" || path == "me/permissions")
            {
                List<string> granted;
                lock (gate)
                {
                    granted = grantedPermissions.ToList();
                }
                var data = granted
                    .Select(p => (object) new Dictionary<string, object> { { "permission", p }, { "status", "granted" } })
                    .ToList();
                return GraphResult.Succeeded(new Dictionary<string, object> { { "data", data } }, null);
            }
            if (path.EndsWith("/picture", StringComparison.Ordinal))
            {
                // Any path ending in /picture gets a blank 200×200 texture, whatever user id it
                // names, rather than a downloaded profile image.
                return GraphResult.Succeeded(new Dictionary<string, object>(), new Texture2D(200, 200));
            }
            return GraphResult.Failed("Unsupported get request: " + query);
        }

        private static void Record(LoggedAppEvent appEvent)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("Facebook object is not yet loaded.  Did you call FB.Init()?");
            }
            lock (gate)
            {
                loggedAppEvents.Add(appEvent);
            }
            Console.WriteLine("[Facebook] app event " + appEvent);
        }

        /// <summary>
        /// Posts the callback to the current synchronization context, which Unity's main thread
        /// has. With none, as in a plain test run, the callback runs before the calling method
        /// returns, unlike the SDK, whose answers come back asynchronously.
        /// </summary>
        private static void Later(Action action)
        {
            var context = SynchronizationContext.Current;
            if (context != null)
            {
                context.Post(_ => action(), null);
            }
            else
            {
                action();
            }
        }
    }
}
