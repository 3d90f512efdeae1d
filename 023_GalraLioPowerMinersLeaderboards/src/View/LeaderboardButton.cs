/*
 * Extends the leaderboard opener to show the player's rank as text. From Start on it listens to
 * LeaderboardUpdated. When an event carries a CurrentPosition, the zero-based value is turned into
 * a one-based string. The Position setter ignores ordinal-equal values and otherwise raises
 * PropertyChanged for binding.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalraLio.PowerMiners.Leaderboards.Logic;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Leaderboards.View
{
    [Binding]
    public sealed class LeaderboardButton : LeaderboardOpener, INotifyPropertyChanged
    {
        private string position;

        [Inject]
        public LeaderboardUpdated LeaderboardUpdated { private get; set; }
        
        [Binding]
        public string Position
        {
            get => position;
            private set
            {
                if (string.Equals(position, value, StringComparison.Ordinal))
                {
                    return;
                }

                position = value;
                OnPropertyChanged(nameof(Position));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void Start()
        {
            base.Start();

            LeaderboardUpdated.AddListener(OnLeaderboardUpdated);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The null-conditional avoids a throw if LeaderboardUpdated was never injected.
            LeaderboardUpdated?.RemoveListener(OnLeaderboardUpdated);
        }

        private void OnLeaderboardUpdated(LeaderboardUpdatedEventArgs args)
        {
            if (args.CurrentPosition.HasValue)
            {
                // CurrentPosition 0 shows "1". An event without a value leaves the last text in
                // place.
                Position = (args.CurrentPosition + 1).ToString();
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
