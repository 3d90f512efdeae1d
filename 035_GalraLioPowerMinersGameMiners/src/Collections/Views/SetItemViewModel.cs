/*
 * View model for one collection set item. It exposes the icon, closed state, claim readiness and
 * prize text for binding, and forwards clicks and claims to callbacks supplied by its owner.
 */
using System;
using System.ComponentModel;
using GalraLio.Core.Wallet.Views;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    [Binding]
    public class SetItemViewModel : CollectionSetItemViewModel, INotifyPropertyChanged
    {
        [Binding] public Sprite Icon => set.Icon;

        /// <summary>
        /// Closed is read live from the set, so it always reflects the set's current completion.
        /// </summary>
        [Binding]
        public bool Closed => !set.Completed;

        [Binding]
        public bool ReadyToClaim
        {
            // The backing flag is copied from the set once in the constructor and does not follow
            // later changes to the set.
            get => _canBuild;
            private set
            {
                if (_canBuild == value)
                {
                    return;
                }
            
                _canBuild = value;
                OnPropertyChanged(nameof(ReadyToClaim));
            }
        }
        
        private bool _canBuild;
        
        /// <summary>
        /// A new CurrencyViewModel is built on every read to format the prize.
        /// </summary>
        [Binding] public string Prize => new CurrencyViewModel(set.Prize).FullString;

        private readonly MinersCollectionSet set;
        private readonly Action<MinersCollectionSet> clickAction;
        private readonly Action<MinersCollectionSet> claimAction;

        public SetItemViewModel(MinersCollectionSet set, Action<MinersCollectionSet> clickAction, Action<MinersCollectionSet> claimAction)
        {
            this.set = set;
            this.clickAction = clickAction;
            this.claimAction = claimAction;
            ReadyToClaim = set.ReadyToClaim;
        }

        [Binding]
        public void ClickAction()
        {
            clickAction?.Invoke(set);
        }

        [Binding]
        public void Claim()
        {
            // Claiming does nothing unless the item was ready at construction and a claim callback
            // was given. Clicking has no such guard.
            if (!ReadyToClaim || claimAction == null)
            {
                return;
            }
            
            claimAction.Invoke(set);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (null != handler) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
