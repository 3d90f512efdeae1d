/*
 * Forwards game and purchase events to Facebook App Events and copies the Facebook user id into a
 * Firebase user property. Every tracking path returns early while the Facebook SDK is not
 * initialized, so events sent before InitAsync completes are dropped. Parameterised game events
 * are filtered by name: only six names are logged, and any other name is ignored. Several accepted
 * events also log derived events whose names are built from parameter values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenradex.Analytics;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;

public class FacebookAnalyticsPlatform : IAnalyticsPlatform, IAnalyticsEventTracker
{
    public void TrackGameEvent(string eventName)
    {
        if (!FB.IsInitialized)
        {
            return;
        }

        // The two tutorial events also log Facebook's standard tutorial-completion event, followed
        // by the raw event name.
        if (eventName == "MineTutFinished" ||
            eventName == "TownTutFinished")
        {
            FB.LogAppEvent("fb_mobile_tutorial_completion");
        }

        FB.LogAppEvent(eventName);
    }

    public void TrackGameEvent(string eventName, string paramName, int param)
    {
        if (!FB.IsInitialized)
        {
            return;
        }

        TrackGameEvent(eventName, new Dictionary<string, object>() {{paramName, param}});
    }

    /// <summary>
    /// This overload has no initialization check of its own and relies on the dictionary overload
    /// to make it.
    /// </summary>
    public void TrackGameEvent(string eventName, string paramName, string param)
    {
        TrackGameEvent(eventName, new Dictionary<string, object>() {{paramName, param}});
    }

    public void TrackGameEvent(string eventName, Dictionary<string, object> parameters)
    {
        if (!FB.IsInitialized)
        {
            return;
        }

        if (eventName == "BuildingConstructed")
        {
            FB.LogAppEvent(eventName, parameters: parameters);

            // Equals(true, x) matches only a boxed bool true. A missing key makes the dictionary
            // indexer throw, for example: townNumber 2 with name "Mill" gives
            // "BuildingCompleted2Mill".
            if (Equals(true, parameters["isLastStage"]))
            {
                FB.LogAppEvent(
                    string.Format("BuildingCompleted{0}{1}",
                        parameters["townNumber"],
                        parameters["name"]));
            }
        }
        else if (eventName == "AdWatched")
        {
            // Only "placement" is forwarded, and the cast throws if that value is not a string.
            FB.LogAppEvent(eventName, parameters: new Dictionary<string, object>()
            {
                {"placement", (string) parameters["placement"]}
            });
        }
        else if (eventName == "TownCompleted")
        {
            FB.LogAppEvent(eventName, parameters: parameters);
            // The "00" format pads a numeric index to two digits, so index 3 logs
            // "TownCompleted03".
            FB.LogAppEvent(
                string.Format("TownCompleted{0:00}",
                    parameters["index"]));
        }
        else if (eventName == "MinerUnlocked")
        {
            FB.LogAppEvent(eventName, parameters: parameters);
            FB.LogAppEvent(
                string.Format("MinerUnlocked{0:00}",
                    parameters["level"]));
            // The unlock level is also reported as Facebook's standard level-achieved event under
            // fb_level.
            FB.LogAppEvent("fb_mobile_level_achieved", parameters: new Dictionary<string, object>()
            {
                {"fb_level", parameters["level"]}
            });
        }
        else if (eventName == "TownUnlocked")
        {
            FB.LogAppEvent(eventName, parameters: parameters);
        }
        else if (eventName == "StartSession")
        {
            FB.LogAppEvent(eventName, parameters: parameters);
        }
    }

    public void TrackBusinessEvent(string currency,
        decimal amount,
        SpendingInfo info,
        string cartType,
        string receiptInApp,
        string transactionId)
    {
        if (!FB.IsInitialized)
        {
            return;
        }

        // The decimal amount is narrowed to float, and the spending item's type is used as the
        // parameter key for its id.
        FB.LogPurchase((float) amount, currency, new Dictionary<string, object>()
        {
            {info.ItemType, info.ItemId},
            {"fb_transaction_id", transactionId}
        });
    }

    public Task<bool> InitAsync()
    {
        try
        {
            // When the SDK is already initialized, the code only refreshes the Firebase property
            // and falls through to a completed true task.
            if (FB.IsInitialized)
            {
                var fbUserId = AccessToken.CurrentAccessToken?.UserId;
                FirebaseAnalytics.SetUserProperty("fb_user_id", fbUserId);
            }
            else
            {
                TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

                FB.Init(() =>
                {
                    // Callers awaiting the task receive the SDK's own initialization result, which
                    // is false if init failed. UserId is null when there is no current access
                    // token.
                    tcs.SetResult(FB.IsInitialized);

                    if (FB.IsInitialized)
                    {
                        // Signal an app activation App Event
                        FB.ActivateApp();

                        var fbUserId = AccessToken.CurrentAccessToken?.UserId;
                        FirebaseAnalytics.SetUserProperty("fb_user_id", fbUserId);
                    }
                });

                return tcs.Task;
            }
        }
        catch (System.Exception ex)
        {
            // A thrown exception is logged, and the method still reports success with a true task.
            Debug.LogException(ex);
        }

        return Task.FromResult(true);
    }
}
