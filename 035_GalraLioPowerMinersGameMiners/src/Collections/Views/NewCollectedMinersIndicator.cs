/*
 * Keeps a notification icon's "newMiners" count equal to the collection's current number of new
 * miners. It refreshes on every count-changed signal and once the game has started.
 */
using Fenradex.Game.Flow;
using strange.extensions.mediation.impl;
using GalraLio.Shared.Ui.Components;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    [RequireComponent(typeof(NotificationIcon))]
    public class NewCollectedMinersIndicator : View
    {
        [Inject] public NewMinersCountChanged NewMinersCountChanged { get; set; }
        [Inject] public GameStartedAwaiter GameStartedAwaiter { get; set; }
        [Inject] public IMinersCollection Collection { get; set; }
        
        private NotificationIcon notificationIcon;

        protected override void Awake()
        {
            base.Awake();
            notificationIcon = GetComponent<NotificationIcon>();
        }

        protected override void Start()
        {
            base.Start();
            NewMinersCountChanged.AddListener(CheckNewMiners);
            GameStartedAwaiter.OnGameStarted(CheckNewMiners);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Only the count-changed listener is removed; the game-started callback stays with the
            // awaiter.
            NewMinersCountChanged?.RemoveListener(CheckNewMiners);
        }

        private void CheckNewMiners()
        {
            // The count is read fresh from the collection each time rather than taken from the
            // signal.
            notificationIcon.Set("newMiners", Collection.GetNewMiners().Count);
        }
    }
}
