/*
 * Bindable snapshot of one LeaderboardItem for a row view. The constructor sets IsSelected and
 * copies position, score, name and social id; with a null item those stay at their defaults. Each
 * setter returns early on an equal value and otherwise raises PropertyChanged with its own name.
 * Only IsSelected can be changed from outside, and only within the assembly.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalraLio.Shared.Utils.Amounts;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Leaderboards.View
{
    [Binding]
    public sealed class LeaderboardItemViewModel : INotifyPropertyChanged
    {
        private int position;
        private Amount score;
        private string name;
        private string socialNetworkId;
        private bool isSelected;

        [Binding]
        public int Position
        {
            get => position;
            private set
            {
                if (position == value)
                {
                    return;
                }
                
                position = value;
                OnPropertyChanged(nameof(Position));
            }
        }
        
        [Binding]
        public Amount Score
        {
            get => score;
            private set
            {
                // The default equality comparer lets Amount's own equality decide whether the
                // score changed.
                if (System.Collections.Generic.EqualityComparer<Amount>.Default.Equals(score, value))
                {
                    return;
                }
                
                score = value;
                OnPropertyChanged(nameof(Score));
            }
        }
        
        [Binding]
        public string Name
        {
            get => name;
            private set
            {
                // string.Equals treats two nulls as equal, so setting null over null raises
                // nothing.
                if (string.Equals(name, value))
                {
                    return;
                }
                
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        [Binding]
        public string SocialNetworkId
        {
            get => socialNetworkId;
            private set
            {
                if (string.Equals(socialNetworkId, value))
                {
                    return;
                }
                
                socialNetworkId = value;
                OnPropertyChanged(nameof(SocialNetworkId));
            }
        }
        
        [Binding]
        public bool IsSelected
        {
            get => isSelected;
            internal set
            {
                if (isSelected == value)
                {
                    return;
                }
                
                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// No handler can be attached yet during construction, so the notifications raised here
        /// reach no one.
        /// </summary>
        public LeaderboardItemViewModel(LeaderboardItem item, bool isSelected)
        {
            IsSelected = isSelected;
            UpdateView(item);
        }

        private void UpdateView(LeaderboardItem item)
        {
            // LeaderboardDraggable builds its placeholder this way: Position stays 0, Score
            // default, and the strings null.
            if (item == null)
            {
                return;
            }
            
            Position = item.Position;
            // The double score is converted through Amount's explicit cast.
            Score = (Amount)item.Score;
            Name = item.PlayerName;
            SocialNetworkId = item.SocialNetworkId;
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
