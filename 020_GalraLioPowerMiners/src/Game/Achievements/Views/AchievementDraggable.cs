/*
 * List cell that shows one achievement in a pooled scroll list. It exposes the achievement's view
 * model to data binding and raises PropertyChanged whenever a different model is assigned.
 */
using System;
using System.ComponentModel;
using GalraLio.Shared.Views.UI;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Achievements.Views
{
    [Binding]
    public sealed class AchievementDraggable : TypedDraggable, INotifyPropertyChanged
    {
        [Binding]
        public AchievementItemViewModel ItemViewModel
        {
            get => _itemViewModel;
            set
            {
                if (Equals(_itemViewModel, value))
                    return;

                _itemViewModel = value;
                OnPropertyChanged(nameof(ItemViewModel));
            }
        }
        
        /// <summary>
        /// Starts with an empty placeholder model, so bindings have a non-null target before Init
        /// runs.
        /// </summary>
        private AchievementItemViewModel _itemViewModel = new AchievementItemViewModel(null, null);

        public override void Init(TypedDraggableOptions options)
        {
            // Options carrying any other payload type are ignored, and the current model is kept.
            if (options is not TypedDraggableOptions<AchievementItemViewModel> opts)
                return;

            ItemViewModel = opts.Thing;
            // Recomputes the model's bound values from its achievement item each time the cell is
            // initialised.
            ItemViewModel?.UpdateView();
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
