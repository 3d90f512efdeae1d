/*
 * Window that lists unlocked achievements in a pooled scroll list. On Start it subscribes to the
 * claimed signal and builds the sorted list once. A row's view model dispatches
 * AchievementClaiming with its item's event data when claimed. A later AchievementClaimed signal
 * only redraws the visible rows, and the order is not re-sorted. Each rebuild destroys the
 * previous list and clones a fresh one from a serialized preset. The injected signals and
 * achievements raise PropertyChanged like bound values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Fenradex.Achievements;
using JetBrains.Annotations;
using GalraLio.Shared.Views.UI;
using UnityEngine;
using UnityWeld.Binding;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;

namespace GalraLio.PowerMiners.Game.Achievements.Views
{
    [Binding]
    [WindowMeta("AchievementWindow")]
    public sealed class AchievementWindow : Window, INotifyPropertyChanged
    {
        private IAchievements _achievements;
        private AchievementClaiming _achievementClaiming;
        private AchievementClaimed _achievementClaimed;

        /// <summary>
        /// Template for the scroll list. It is never shown itself; each rebuild clones it into
        /// pool.
        /// </summary>
        [SerializeField]
        [EditorAssigned]
        private PooledScrollRect poolPreset;

        /// <summary>
        /// Live clone of the preset. It is replaced on each rebuild.
        /// </summary>
        private PooledScrollRect pool;

        [Inject]
        public IAchievements Achievements
        {
            private get => _achievements;
            set
            {
                if (Equals(_achievements, value))
                    return;

                _achievements = value;
                OnPropertyChanged(nameof(Achievements));
            }
        }

        [Inject]
        public AchievementClaiming AchievementClaiming
        {
            private get => _achievementClaiming;
            set
            {
                if (Equals(_achievementClaiming, value))
                    return;

                _achievementClaiming = value;
                OnPropertyChanged(nameof(AchievementClaiming));
            }
        }
        
        [Inject]
        public AchievementClaimed AchievementClaimed
        {
            private get => _achievementClaimed;
            set
            {
                if (Equals(_achievementClaimed, value))
                    return;

                _achievementClaimed = value;
                OnPropertyChanged(nameof(AchievementClaimed));
            }
        }

        protected override void Start()
        {
            base.Start();
            
            // Injected values must be set by Start, because the signal and the achievement list
            // are used without null checks.
            AchievementClaimed.AddListener(OnItemClaimed);
            Sort();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            AchievementClaimed?.RemoveListener(OnItemClaimed);
        }

        private void OnItemClaimed(AchievementEventData eventData)
        {
            // Redraws only the visible rows from their models. Order and row count stay as they
            // were when the list was built.
            pool.RefreshVisible();
        }

        private void Sort()
        {
            // Descending on a bool puts true first. Unfinished achievements come first, then those
            // whose current task is complete, then higher Order values. A finished item always
            // sorts after every unfinished one, whatever its Order. Locked achievements are left
            // out entirely.
            var options = Achievements.Items.Where(t => t.Unlocked)
                .OrderByDescending(t => !t.IsFinished())
                .ThenByDescending(t => t.IsCompletedCurrentTask())
                .ThenByDescending(t => t.Order)
                .ToObservableList<AchievementItem>()
                .Select(t => new TypedDraggableOptions<AchievementItemViewModel>
                {
                    Thing = new AchievementItemViewModel(t, viewModel => AchievementClaiming.Dispatch(viewModel.Item.ToEventData())),
                })
                .ToList<TypedDraggableOptions>();

            UpdatePool(options);
        }
        
        private void UpdatePool(List<TypedDraggableOptions> options)
        {
            // Unity's object-to-bool check is true only for an existing, undestroyed pool. The old
            // one is destroyed so rows are not duplicated.
            if (pool)
            {
                Destroy(pool.gameObject);
            }

            // Passing false for worldPositionStays keeps the preset's local layout under this
            // window.
            pool = Instantiate(poolPreset, gameObject.transform, false);
            // The clone is activated explicitly, so it shows whatever the preset's active state
            // is.
            pool.gameObject.SetActive(true);
            pool.SetOptions(options);
        }

        [Binding]
        public void ClosedWindow()
        {
            Close();
        }
        
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
