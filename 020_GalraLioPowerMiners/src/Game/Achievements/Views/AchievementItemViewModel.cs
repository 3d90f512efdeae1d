/*
 * Bindable view model for one achievement. UpdateView copies stars, progress text, progress
 * fraction, descriptions and the claim and finish flags out of an AchievementItem. Each property
 * raises PropertyChanged only when its value actually changes. UpdateView is the only place these
 * values are recomputed, so it must be called again after the item changes. Claimed passes this
 * model to the callback given at construction and then raises StarClaimed. A null item is accepted
 * and yields zero counts, null descriptions and a ready-to-claim flag of false.
 */
using System;
using System.ComponentModel;
using Fenradex.Achievements;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Achievements.Views
{
    [Binding]
    public sealed class AchievementItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Callback run by Claimed with this model. It may be null, as in the placeholder models
        /// built with two nulls.
        /// </summary>
        private readonly Action<AchievementItemViewModel> action;
        public AchievementItem Item { get; }

        [Binding]
        public string Description
        {
            get => _description;
            private set
            {
                // Ordinal comparison, so only a real text change notifies the bound view.
                if (string.Equals(_description, value, StringComparison.Ordinal))
                    return;

                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        [Binding]
        public string RewardDescription
        {
            get => _rewardDescription;
            private set
            {
                if (string.Equals(_rewardDescription, value, StringComparison.Ordinal))
                    return;

                _rewardDescription = value;
                OnPropertyChanged(nameof(RewardDescription));
            }
        }

        [Binding]
        public string ProgressDesc
        {
            get => _progressDesc;
            private set
            {
                if (string.Equals(_progressDesc, value, StringComparison.Ordinal))
                    return;

                _progressDesc = value;
                OnPropertyChanged(nameof(ProgressDesc));
            }
        }

        [Binding]
        public float Progress
        {
            get => _progress;
            private set
            {
                // Exact comparison, so any recomputed fraction that differs even slightly raises a
                // change.
                if (_progress == value)
                    return;

                _progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }

        [Binding]
        public bool ReadyToClaiming
        {
            get => _readyToClaiming;
            protected set
            {
                if (_readyToClaiming == value)
                    return;

                _readyToClaiming = value;
                OnPropertyChanged(nameof(ReadyToClaiming));
            }
        }

        [Binding]
        public bool Finished
        {
            get => _finished;
            protected set
            {
                if (_finished == value)
                    return;

                _finished = value;
                OnPropertyChanged(nameof(Finished));
            }
        }

        [Binding]
        public AchievementStarsData Stars
        {
            get => _stars;
            set
            {
                // AchievementStarsData does not override Equals, so this is reference equality.
                // Every new instance assigned by UpdateView therefore raises a Stars change and
                // makes the bound stars view redraw.
                if (Equals(_stars, value))
                    return;

                _stars = value;
                OnPropertyChanged(nameof(Stars));
            }
        }

        private string _description;
        private string _rewardDescription;
        private string _progressDesc;
        private float _progress;
        private bool _readyToClaiming;
        private bool _finished;
        /// <summary>
        /// Empty stars object so the binding has a value before the constructor's first UpdateView.
        /// </summary>
        private AchievementStarsData _stars = new AchievementStarsData();

        [Binding]
        public event Action StarClaimed;

        public AchievementItemViewModel(AchievementItem item, Action<AchievementItemViewModel> action)
        {
            Item = item;
            this.action = action;
            UpdateView();
        }

        public void UpdateView()
        {
            // A null item yields Total 0 and Completed 0, which hides every star.
            Stars = new AchievementStarsData
            {
                Total = Item?.MaxLevel ?? 0,
                Completed = Item?.CurrentLevel ?? 0,
            };

            var totalAction = Item?.ActionsForCurrentLevel ?? 0;

            // Produces text such as "3/10". With a null item, the null CurrentActions interpolates
            // as empty text, giving "/0".
            ProgressDesc = $"{Item?.CurrentActions}/{totalAction}";
            // Fraction of the current level that is done: 3 actions of 10 gives 0.3.
            Progress = (Item?.CurrentActions ?? 0f) / totalAction;
            Description = Item?.Description;
            RewardDescription = Item?.RewardDescription;
            // IsFinished is an extension method that counts a null item as finished.
            Finished = Item.IsFinished();
            // A null item is never ready to claim.
            ReadyToClaiming = Item?.ReadyToClaim ?? false;
        }

        [Binding]
        public void Claimed()
        {
            // The claim callback runs first, then StarClaimed. Either may be null.
            action?.Invoke(this);
            StarClaimed?.Invoke();
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
