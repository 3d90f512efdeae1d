/*
 * Keeps a notification icon's "completedSets" count equal to the number of collection sets ready
 * to claim. It recounts once when the game starts, on every merged miner appearing, and on every
 * set prize claimed. The icon is fetched in Awake, which runs before Start subscribes, so the
 * callbacks always have it.
 */
using System.Linq;
using Fenradex.Game.Flow;
using strange.extensions.mediation.impl;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Ui.Components;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    [RequireComponent(typeof(NotificationIcon))]
    public class CompleteSetIndicator : View
    {
        [Inject] public IMinersCollection Collection { get; set; }
        [Inject] public GameStartedAwaiter GameStartedAwaiter { get; set; }
        [Inject] public MergedMinerAppeared MergedMinerAppeared { get; set; }
        [Inject] public CollectionSetPrizeClaimed CollectionSetPrizeClaimed { get; set; }
        
        private NotificationIcon notificationIcon;

        protected override void Awake()
        {
            base.Awake();
            notificationIcon = GetComponent<NotificationIcon>();
        }

        protected override void Start()
        {
            base.Start();
            GameStartedAwaiter.OnGameStarted(CheckCompletedCollections);
            MergedMinerAppeared.AddListener(CheckCompletedCollections);
            CollectionSetPrizeClaimed.AddListener(CheckCompletedCollections);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Only the two signals are unsubscribed here; the game-started callback is handed to
            // the awaiter and is not removed.
            MergedMinerAppeared?.RemoveListener(CheckCompletedCollections);
            CollectionSetPrizeClaimed?.RemoveListener(CheckCompletedCollections);
        }
        
        private void CheckCompletedCollections()
        {
            // The full count is recalculated each time, so three sets with ReadyToClaim true set
            // the badge to 3.
            notificationIcon.Set("completedSets", Collection.GetAllSets().Count(set => set.ReadyToClaim));
        }
    }
}
