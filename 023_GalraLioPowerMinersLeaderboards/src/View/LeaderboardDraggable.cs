/*
 * Draggable list cell that exposes a LeaderboardItemViewModel for binding. Init accepts only
 * TypedDraggableOptions<LeaderboardItemViewModel> and ignores any other option type. The setter
 * raises PropertyChanged only when the new model differs by Equals.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalraLio.Shared.Views.UI;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Leaderboards.View
{
    [Binding]
    public sealed class LeaderboardDraggable : TypedDraggable, INotifyPropertyChanged
    {
        [Binding]
        public LeaderboardItemViewModel ItemViewModel {
            get => itemViewModel;
            set
            {
                if (Equals(itemViewModel, value))
                {
                    return;
                }
                
                itemViewModel = value;
                OnPropertyChanged(nameof(ItemViewModel));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public override void Init(TypedDraggableOptions options)
        {
            if (!(options is TypedDraggableOptions<LeaderboardItemViewModel> typedOptions))
            {
                return;
            }

            ItemViewModel = typedOptions.Thing;
        }

        /// <summary>
        /// Starts with an empty, unselected model so bindings have a non-null target before Init.
        /// Its values stay at defaults because the view model skips a null item.
        /// </summary>
        private LeaderboardItemViewModel itemViewModel = new LeaderboardItemViewModel(null, false);

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
