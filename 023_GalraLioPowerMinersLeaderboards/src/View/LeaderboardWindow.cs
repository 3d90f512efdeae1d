/*
 * Leaderboard window that redraws when it starts and on every LeaderboardUpdated signal.
 * UpdateView maps the leaderboard State to the Loading and NoConnection flags and stops unless the
 * state is Loaded. Otherwise it rebuilds a pooled scroll list from at most the first 100 top
 * players and selects the row whose Id matches the player. If the player's zero-based position is
 * inside that list, the list scrolls to it; otherwise a separate pinned row shows the player. The
 * refresh-interval label is localized once, in Start, from the config.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Fenradex.Localization;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Leaderboards.Configs;
using GalraLio.PowerMiners.Leaderboards.Domain;
using GalraLio.PowerMiners.Leaderboards.Logic;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Views.UI;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityEngine.Serialization;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Leaderboards.View
{
    [Binding]
    [WindowMeta("LeaderboardWindow")]
    public sealed class LeaderboardWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Caps how many rows are built. It is also the cutoff between scrolling to the player and
        /// showing the pinned row.
        /// </summary>
        private const int DisplayCount = 100;
        
        [Inject]
        public ILeaderboard Leaderboard { private get; set; }
        
        [Inject]
        public LeaderboardConfig Config { private get; set; }

        [Inject]
        public LeaderboardUpdated LeaderboardUpdated { private get; set; }

        [SerializeField] [EditorAssigned] private PooledScrollRect poolPreset;
        [SerializeField] [EditorAssigned] private LeaderboardDraggable playerPosition;

        private PooledScrollRect pool;
        private bool noConnection;
        private bool loading;
        private string refreshFrequency;

        [Binding]
        public bool NoConnection
        {
            get => noConnection;
            private set
            {
                if (noConnection == value)
                {
                    return;
                }

                noConnection = value;
                OnPropertyChanged(nameof(NoConnection));
            }
        }
        
        [Binding]
        public bool Loading
        {
            get => loading;
            private set
            {
                if (loading == value)
                {
                    return;
                }

                loading = value;
                OnPropertyChanged(nameof(Loading));
            }
        }
        
        [Binding]
        public string RefreshFrequency
        {
            get => refreshFrequency;
            private set
            {
                if (string.Equals(refreshFrequency, value))
                {
                    return;
                }

                refreshFrequency = value;
                OnPropertyChanged(nameof(RefreshFrequency));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void Start()
        {
            base.Start();
            
            LeaderboardUpdated.AddListener(OnLeaderboardUpdated);
            
            // The interval is read only here, so a config change after Start is not shown.
            RefreshFrequency = L10n.Localize("labelLeaderboardRefresh", TimeSpan.FromSeconds(Config.General.RefreshFrequencyInSec).ToReadableFormat());
            
            UpdateView();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            // The null-conditional avoids a throw if the signal was never injected.
            LeaderboardUpdated?.RemoveListener(OnLeaderboardUpdated);
        }

        private void UpdateView()
        {
            // Both flags are set before the early return, so states other than Loaded still update
            // the overlays.
            Loading = Leaderboard.State == LeaderboardState.Loading;
            NoConnection = Leaderboard.State == LeaderboardState.NoConnection;

            if (Leaderboard.State != LeaderboardState.Loaded)
            {
                return;
            }

            var player = Leaderboard.Player;
            // This is a lazy query: each enumeration, here by SetOptions and Count(), runs Select
            // again and creates new view models.
            var options = Leaderboard.TopPlayers.Take(DisplayCount).Select(t => ToDraggableOptions(t, t.Id == player.Id));

            UpdatePool(options);

            // Position 5 with 100 rows scrolls to row 5 and hides the pinned row. Position 150, or
            // position 5 with only 4 rows, shows the pinned row instead.
            if (player.Position < DisplayCount && player.Position < options.Count())
            {
                pool.LookAtOption(player.Position);
                playerPosition.gameObject.SetActive(false);
            }
            else
            {
                playerPosition.Init(ToDraggableOptions(player, true));
                playerPosition.gameObject.SetActive(true);
            }
        }

        private void OnLeaderboardUpdated(LeaderboardUpdatedEventArgs obj)
        {
            UpdateView();
        }

        private void UpdatePool(System.Collections.Generic.IEnumerable<TypedDraggableOptions> options)
        {
            // Each update destroys the previous list and builds a fresh copy of poolPreset. pool
            // is null before the first update.
            if (pool)
            {
                Destroy(pool.gameObject);
            }
            
            // worldPositionStays is false, so the copy takes its layout relative to this window.
            // It is activated before options are set.
            pool = Instantiate(poolPreset, gameObject.transform, false);
            pool.gameObject.SetActive(true);
            pool.SetOptions(options);
        }

        private TypedDraggableOptions ToDraggableOptions(LeaderboardItem item, bool isSelected)
        {
            return new TypedDraggableOptions<LeaderboardItemViewModel>
            {
                Thing = new LeaderboardItemViewModel(item, isSelected)
            };
        }

        [Binding]
        public void ClosedWindow()
        {
            Close();
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
