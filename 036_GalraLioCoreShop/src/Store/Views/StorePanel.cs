/*
 * A strange view that receives the in-app store and a game-started signal through property
 * injection. Each injected setter raises PropertyChanged only when the value changes. Once the
 * view starts, it subscribes to the game-started signal, and the listener reads the store's full
 * item list.
 */
using System;
using System.ComponentModel;
using GalraLio.PowerMiners.Game.Flow;
using UnityWeld.Binding;

namespace GalraLio.Core.Shop.Store.Views
{
    [Binding]
    public class StorePanel : strange.extensions.mediation.impl.View, INotifyPropertyChanged
    {
        private IInAppStore inAppStore;
        [Inject]
        public IInAppStore InAppStore {
            get { return inAppStore; }
            set {
                if (Equals(inAppStore, value)) return;
                inAppStore = value;
                OnPropertyChanged(nameof(InAppStore));
            }
        }

        private GameStarted gameStarted;
        [Inject]
        public GameStarted GameStarted {
            get { return gameStarted; }
            set {
                if (Equals(gameStarted, value)) return;
                gameStarted = value;
                OnPropertyChanged(nameof(GameStarted));
            }
        }

        /// <summary>
        /// base.Start runs before the injected GameStarted is used. The listener runs only when the
        /// signal fires, not at Start itself.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            GameStarted.AddListener(() => {
                var items = InAppStore.AllItems;
            });
        }
        
        [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Copies the event to a local so an unsubscribe between the check and the call cannot
        /// cause a null invocation.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
