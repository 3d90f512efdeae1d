// Plain stand-in for the ironSource ads SDK (global namespace, as the SDK): after init a rewarded video
// and, once loaded, an interstitial are always available. Showing a rewarded video raises the opened,
// rewarded and closed events on the next frames (no rewarded event after a test's SkipNextRewardedVideo);
// showing an interstitial raises opened, show-succeeded and closed. Events are posted to the caller's
// SynchronizationContext (the Unity main thread), or, without one, raised from a timer a frame's time later.
using System;
using System.Collections.Generic;
using System.Threading;

public class IronSource
{
    private static readonly IronSource agent = new IronSource();

    private readonly object gate = new object();
    private bool initialized;
    private bool interstitialReady;
    private bool interstitialLoading;
    private bool showing;
    private bool skipNextRewardedVideo;

    public static IronSource Agent => agent;

    public string AppKey { get; private set; }

    public bool TrackNetworkState { get; private set; }

    /// <summary>Stand-in only: how many interstitials were shown.</summary>
    public int InterstitialsShown { get; private set; }

    /// <summary>Stand-in only: the next rewarded video is closed before its end, without the rewarded event,
    /// as when the player skips it.</summary>
    public void SkipNextRewardedVideo()
    {
        lock (gate)
        {
            skipNextRewardedVideo = true;
        }
    }

    /// <summary>Stand-in only: back to a fresh SDK, as at a new start of the app (not initialised, nothing
    /// loaded or showing, no counts, no event handlers). EngineLoop.Reset calls it.</summary>
    public static void ResetStandIn()
    {
        lock (agent.gate)
        {
            agent.initialized = agent.interstitialReady = agent.interstitialLoading = agent.showing = agent.skipNextRewardedVideo = false;
            agent.InterstitialsShown = 0;
        }
        IronSourceEvents.RemoveHandlers();
    }

    public void init(string appKey)
    {
        lock (gate)
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            AppKey = appKey;
        }
        Console.WriteLine("[IronSource] init " + appKey);
        IronSourceFrames.Run(() => IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(true));
    }

    public void shouldTrackNetworkState(bool track)
    {
        TrackNetworkState = track;
    }

    public bool isRewardedVideoAvailable()
    {
        lock (gate)
        {
            return initialized && !showing;
        }
    }

    public bool isInterstitialReady()
    {
        lock (gate)
        {
            return initialized && interstitialReady && !showing;
        }
    }

    public void loadInterstitial()
    {
        bool fail;
        lock (gate)
        {
            fail = !initialized;
            if (!fail)
            {
                if (interstitialReady || interstitialLoading)
                {
                    return;
                }
                interstitialLoading = true;
            }
        }
        if (fail)
        {
            IronSourceFrames.Run(() => IronSourceEvents.RaiseInterstitialAdLoadFailed(new IronSourceError(510, "Interstitial: init() must be called first")));
            return;
        }
        IronSourceFrames.Run(() =>
        {
            lock (gate)
            {
                interstitialLoading = false;
                interstitialReady = true;
            }
            IronSourceEvents.RaiseInterstitialAdReady();
        });
    }

    public void showRewardedVideo()
    {
        showRewardedVideo("DefaultRewardedVideo");
    }

    public void showRewardedVideo(string placementName)
    {
        string failure = null;
        var skipped = false;
        lock (gate)
        {
            if (!initialized)
            {
                failure = "Rewarded video: init() must be called first";
            }
            else if (showing)
            {
                failure = "Rewarded video: an ad is already showing";
            }
            else
            {
                showing = true;
                skipped = skipNextRewardedVideo;
                skipNextRewardedVideo = false;
            }
        }
        if (failure != null)
        {
            IronSourceFrames.Run(() => IronSourceEvents.RaiseRewardedVideoAdShowFailed(new IronSourceError(509, failure)));
            return;
        }

        var placement = new IronSourcePlacement(placementName ?? "DefaultRewardedVideo", "Reward", 1);
        IronSourceFrames.Run(
            IronSourceEvents.RaiseRewardedVideoAdOpened,
            () =>
            {
                if (!skipped)
                {
                    IronSourceEvents.RaiseRewardedVideoAdRewarded(placement);
                }
            },
            () =>
            {
                lock (gate)
                {
                    showing = false;
                }
                IronSourceEvents.RaiseRewardedVideoAdClosed();
            });
    }

    public void showInterstitial()
    {
        showInterstitial("DefaultInterstitial");
    }

    public void showInterstitial(string placementName)
    {
        string failure = null;
        lock (gate)
        {
            if (!initialized)
            {
                failure = "Interstitial: init() must be called first";
            }
            else if (!interstitialReady)
            {
                failure = "Interstitial: no ad loaded, call loadInterstitial() first";
            }
            else if (showing)
            {
                failure = "Interstitial: an ad is already showing";
            }
            else
            {
                interstitialReady = false;
                showing = true;
                InterstitialsShown++;
            }
        }
        if (failure != null)
        {
            IronSourceFrames.Run(() => IronSourceEvents.RaiseInterstitialAdShowFailed(new IronSourceError(509, failure)));
            return;
        }

        IronSourceFrames.Run(
            IronSourceEvents.RaiseInterstitialAdOpened,
            IronSourceEvents.RaiseInterstitialAdShowSucceeded,
            () =>
            {
                lock (gate)
                {
                    showing = false;
                }
                IronSourceEvents.RaiseInterstitialAdClosed();
            });
    }
}

/// <summary>Runs SDK events one per frame, in order.</summary>
internal static class IronSourceFrames
{
    private const int FrameMilliseconds = 16;

    private static readonly HashSet<Timer> PendingTimers = new HashSet<Timer>();

    public static void Run(params Action[] steps)
    {
        var context = SynchronizationContext.Current;
        var queue = new Queue<Action>(steps);
        Next(context, queue);
    }

    private static void Next(SynchronizationContext context, Queue<Action> queue)
    {
        if (queue.Count == 0)
        {
            return;
        }
        var step = queue.Dequeue();
        Action run = () =>
        {
            try
            {
                step();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
            Next(context, queue);
        };
        if (context != null)
        {
            context.Post(_ => run(), null);
        }
        else
        {
            // Timers are kept in a set until they fire, so none is collected before it runs.
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (PendingTimers)
                {
                    PendingTimers.Remove(timer);
                }
                timer.Dispose();
                run();
            }, null, Timeout.Infinite, Timeout.Infinite);
            lock (PendingTimers)
            {
                PendingTimers.Add(timer);
            }
            timer.Change(FrameMilliseconds, Timeout.Infinite);
        }
    }
}
