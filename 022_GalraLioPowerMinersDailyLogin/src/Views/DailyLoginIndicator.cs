/*
 * Shows or clears a notification badge depending on whether the next daily login reward can be
 * claimed. It subscribes to the reward-available and claim signals only after the game has
 * started, refreshes once at that point, and removes both listeners when destroyed.
 */
using Fenradex.DailyLogin;
using Fenradex.Game.Flow;
using GalraLio.Shared.Ui.Components;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace GalraLio.PowerMiners.DailyLogin.Views
{
    [RequireComponent(typeof(NotificationIcon))]
    public sealed class DailyLoginIndicator : View
    {
        private NotificationIcon notificationIcon;

        [Inject] public GameStartedAwaiter GameStarted { private get; set; }
        [Inject] public IDailyLogin DailyLogin { private get; set; }
         
        [Inject] public DailyLoginAvailable DailyLoginAvailable { private get; set; }
        [Inject] public DailyLoginClaimed DailyLoginClaimed { private get; set; }

        protected override void Awake()
        {
            base.Awake();
            // RequireComponent guarantees this component is present.
            notificationIcon = gameObject.GetComponent<NotificationIcon>();
        }

        protected override void Start()
        {
            base.Start();

            // Deferred so that reward state is read only after the game has started.
            GameStarted.OnGameStarted(() =>
            {
                DailyLoginAvailable.AddListener(UpdateView);
                DailyLoginClaimed.AddListener(OnDailyLoginClaimed);

                UpdateView();
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            DailyLoginAvailable?.RemoveListener(UpdateView);
            // The null-conditional calls skip removal for any signal that was never injected.
            DailyLoginClaimed?.RemoveListener(OnDailyLoginClaimed);
        }

        private void OnDailyLoginClaimed(DailyLoginClaimedArgs args)
        {
            UpdateView();
        }

        private void UpdateView()
        {
            // The badge value is 1 when a reward is ready and 0 otherwise, set under one fixed
            // key.
            int show = DailyLogin.IsNextRewardAvailable ? 1 : 0;

            notificationIcon.Set(DailyLoginIndicatorKey, show);
        }

        const string DailyLoginIndicatorKey = "daily.login";
    }
}
