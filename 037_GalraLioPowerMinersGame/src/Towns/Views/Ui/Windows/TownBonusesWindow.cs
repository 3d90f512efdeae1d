/*
 * Shows the current town's bonuses in a bindable window. Injected services arrive through property
 * setters that raise change notifications, and the Bonuses list is exposed to UnityWeld bindings.
 * After Start runs, a coroutine asks every bonus view model in the list to refresh itself twice a
 * second for as long as the window's game object exists.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using GalraLio.PowerMiners.Game.Bonuses.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Towns.Logic;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    [Binding]
    public class TownBonusesWindow : Window, INotifyPropertyChanged
    {
        private ITownsManager _townsManager;
        private IBonusActivator _activator;
        private IBuildingImageProvider _buildingImageProvider;

        [Inject]
        public ITownsManager TownsManager
        {
            get { return _townsManager; }
            set
            {
                // Assigning the same instance again returns early, so bindings are notified only
                // on a real change.
                if (Equals(_townsManager, value)) return;
                _townsManager = value;
                OnPropertyChanged("TownsManager");
            }
        }

        [Inject]
        public IBonusActivator Activator
        {
            get { return _activator; }
            set
            {
                if (Equals(_activator, value)) return;
                _activator = value;
                OnPropertyChanged("Activator");
            }
        }

        [Inject]
        public IBuildingImageProvider BuildingImageProvider
        {
            get { return _buildingImageProvider; }
            set
            {
                if (Equals(_buildingImageProvider, value)) return;
                _buildingImageProvider = value;
                OnPropertyChanged("BuildingImageProvider");
            }
        }
        
        private ObservableList<BonusViewModel> _bonuses = new ObservableList<BonusViewModel>();
        
        [Binding]
        public ObservableList<BonusViewModel> Bonuses
        {
            get { return _bonuses; }
            private set
            {
                if (Equals(_bonuses, value)) return;
                _bonuses = value;
                OnPropertyChanged("Bonuses");
            }
        }
        
        #region PropertyChanged Members

        /// <summary>
        /// The attribute targets the compiler-generated backing field of the event, so the attached
        /// handlers are excluded from serialization.
        /// </summary>
        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot lead to invoking null.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        protected override void Start()
        {
            base.Start();
            var town = TownsManager.GetCurrentTown();
            var buildings = town.Buildings;
            StartCoroutine(Refresh());
        }
        
        private IEnumerator Refresh()
        {
            // A destroyed Unity object compares as false, so the loop ends once the game object is
            // destroyed. Each pass refreshes all bonuses and then waits 0.5 seconds, giving about
            // two refreshes per second.
            while (gameObject)
            {
                foreach (var bonus in Bonuses)
                {
                    bonus.Refresh();
                }

                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
