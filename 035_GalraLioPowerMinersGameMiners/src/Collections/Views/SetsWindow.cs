/*
 * The collection window lists every set as a CollectionSetViewModel. Clicking one opens a
 * CollectionSetWindow for that set's id, and the list is rebuilt when that window closes, so
 * progress and badges pick up changes made there. Each set view model derives its counts,
 * progress, claim state and badge number from its set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GalraLio.Core.Wallet.Views;
using GalraLio.PowerMiners.Game;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Views.Ui.TopNotifications;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Ui.Components;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    [Binding]
    public class CollectionWindow : Window, INotifyPropertyChanged
    {
        [Inject] public IMinersCollection Collection { get; set; }
        [Inject] public UiBuilder UiBuilder { get; set; }
        
        [Binding]
        public ObservableList<CollectionSetViewModel> Sets
        {
            get => _sets;
            private set
            {
                if (Equals(_sets, value))
                {
                    return;
                }

                _sets = value;
                OnPropertyChanged(nameof(Sets));
            }
        }

        private ObservableList<CollectionSetViewModel> _sets = new ObservableList<CollectionSetViewModel>();

        protected override void Start()
        {
            base.Start();
            Refresh();
        }

        private void Refresh()
        {
            // The same list instance is cleared and refilled rather than replaced, so bindings see
            // list changes and no Sets property change is raised.
            Sets.Clear();
            foreach (var set in Collection.GetAllSets())
            {
                Sets.Add(new CollectionSetViewModel(set, set.Icon, OpenSet));
            }
        }

        private void OpenSet(MinersCollectionSet minersCollectionSet)
        {
            var options = new CollectionSetWindowOptions()
            {
                Set = minersCollectionSet.Id
            };
            var window = UiBuilder.CreateWindowWithOptions<CollectionSetWindow>(options, UiRootType.Window);
            // Each opened set window triggers a full rebuild on closing, discarding the old view
            // models.
            window.Closing += Refresh;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (null != handler) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [Binding]
    public class CollectionSetViewModel : INotifyPropertyChanged
    {
        [Binding] public string Name => set.Name;
        /// <summary>
        /// Size is not bound itself but feeds Progress and CollectedString.
        /// </summary>
        public int Size => set.Size;
        
        [Binding]
        public int Collected => set.Collected;
        
        [Binding]
        public float Progress => (float) Collected / Size;
        
        [Binding]
        public string CollectedString => $"{Collected}/{Size}";
        
        [Binding]
        public Sprite Icon { get; }
        
        [Binding]
        public bool Completed => set.Completed;
        
        [Binding]
        public bool PrizeClaimed => set.PrizeClaimed;
        
        /// <summary>
        /// Readiness is computed here from Completed and PrizeClaimed, and read live.
        /// </summary>
        [Binding]
        public bool ReadyToClaim => set.Completed && !set.PrizeClaimed;

        [Binding]
        public int NewMiners
        {
            get => _newMiners;
            private set
            {
                if (_newMiners == value)
                {
                    return;
                }

                _newMiners = value;
                OnPropertyChanged(nameof(NewMiners));
            }
        }

        private int _newMiners;
        
        private readonly MinersCollectionSet set;
        private readonly Action<MinersCollectionSet> clickAction;

        public CollectionSetViewModel(MinersCollectionSet set, Sprite sprite, Action<MinersCollectionSet> clickAction)
        {
            this.set = set;
            this.clickAction = clickAction;
            Icon = sprite;
            // The badge counts new items plus one if the set is claimable, so 2 new items in a
            // claimable set show 3. It is computed once per view model, and Refresh creates new
            // view models.
            NewMiners = set.Items.Count(item => item.IsNew);
            if (set.ReadyToClaim)
            {
                NewMiners += 1;
            }
            
        }
        
        [Binding]
        public void Click()
        {
            clickAction?.Invoke(set);
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (null != handler) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
