/*
 * Popup that shows one collection set: a localized title, a prize line, one card per miner and a
 * final card for the set itself. Opening it loads the set named in the options, and the previous
 * and next buttons cycle through all sets with wraparound. Claiming from the set card asks the
 * collection to grant the prize, and the resulting CollectionSetPrizeClaimed signal rebuilds the
 * view. Every rebuild marks the shown set's new miners as seen.
 */
using System.ComponentModel;
using GalraLio.Core.Wallet.Views;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Utils;
using UnityWeld.Binding.Internal;
using UnityWeld.Binding;
using GalraLio.Shared.Localization;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    [Binding]
    public class CollectionSetWindow : Window<CollectionSetWindowOptions>, INotifyPropertyChanged
    {
        string title = "";

        [Inject]
        public UiBuilder UiBuilder
        {
            get;
            set;
        }
        
        [Inject]
        public IMinersCollection Collection
        {
            get;
            set;
        }
        
        [Inject]
        public CollectionSetPrizeClaimed CollectionSetPrizeClaimed
        {
            get;
            set;
        }
        
        protected override CollectionSetWindowOptions DefaultOptions => new CollectionSetWindowOptions();

        [Binding]
        public string Title
        {
            get => title;
            private set
            {
                // The equality guard keeps PropertyChanged from firing when the value is
                // unchanged; PrizeString and Items follow the same pattern.
                if (Equals(title, value))
                {
                    return;
                }

                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        
        string prizeString = "";

        [Binding]
        public string PrizeString
        {
            get => prizeString;
            private set
            {
                if (Equals(prizeString, value))
                {
                    return;
                }

                prizeString = value;
                OnPropertyChanged(nameof(PrizeString));
            }
        }

        ObservableList<CollectionSetItemViewModel> items = new ObservableList<CollectionSetItemViewModel>();

        [Binding]
        public ObservableList<CollectionSetItemViewModel> Items
        {
            get => items;
            private set
            {
                if (Equals(items, value))
                {
                    return;
                }

                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// The set currently shown; RefreshCurrent reloads it by id after a claim.
        /// </summary>
        MinersCollectionSet collectionSet;
        public override bool IsPopup => true;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override void Start()
        {
            base.Start();
            // Subscribed in Start and removed in OnDestroy, so a claim made anywhere refreshes
            // this window while it exists.
            CollectionSetPrizeClaimed.AddListener(RefreshCurrent);
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            CollectionSetPrizeClaimed?.RemoveListener(RefreshCurrent);
        }

        void RefreshCurrent()
        {
            // Refetches by id because GetSet builds a new snapshot that reflects the claim.
            RefreshWith(Collection.GetSet(collectionSet.Id));
        }
        
        protected override void Prepare()
        {
            // Options.Set holds a set id, not a set object.
            RefreshWith(Collection.GetSet(Options.Set));
        }

        void RefreshWith(MinersCollectionSet set)
        {
            collectionSet = set;
            Title = collectionSet.Name;
            // A claimed prize shows the completed label; otherwise the prize amount is formatted
            // into the reward text.
            PrizeString = set.PrizeClaimed
                              ? L10n.Localize("lblSetCompleted")
                              : L10n.Localize("labelCollectionSetCompleteToWin", new CurrencyViewModel(collectionSet.Prize).FullString);

            Items.Clear();
            foreach (var item in collectionSet.Items)
            {
                Items.Add(new MinerSetItemViewModel(item, OpenCard));
            }
            
            // The set card always comes last, after all miner cards.
            Items.Add(new SetItemViewModel(collectionSet, OpenSetCard, Claim));
            
            // Runs after the cards are built, so they keep the new badge they were created with.
            // Later rebuilds see these ids as no longer new.
            Collection.MarkMinersAsSeen(set.Items.Where(item => item.IsNew).Select(item => item.Id).ToList());
        }

        void Claim(MinersCollectionSet set)
        {
            // The result is ignored; on success the prize signal triggers RefreshCurrent.
            Collection.TryCompleteSet(set.Id);
        }

        [Binding]
        public void OpenPrevious()
        {
            var collectionSets = Collection.GetAllSets();
            // Steps back from the current set's position; at the first set the index becomes -1
            // and wraps to the last. With 4 sets, index 0 goes to 3.
            var index = collectionSets.IndexOf(collectionSets.First(set => set.Id == collectionSet.Id)) - 1;
            if (index == -1)
            {
                index = collectionSets.Count - 1;
            }

            RefreshWith(collectionSets[index]);
        }
        
        [Binding]
        public void OpenNext()
        {
            var collectionSets = Collection.GetAllSets();
            // Stepping past the last set wraps to 0: with 4 sets, index 3 becomes 4 and then 0.
            var index = collectionSets.IndexOf(collectionSets.First(set => set.Id == collectionSet.Id)) + 1;
            if (index == collectionSets.Count)
            {
                index = 0;
            }

            RefreshWith(collectionSets[index]);
        }

        void OpenSetCard(MinersCollectionSet setCard)
        {
            // Only Set is filled, so CollectionCardPopUp takes its set branch.
            UiBuilder.CreateWindowWithOptions<CollectionCardPopUp>(new CollectionCardPopUpWindowOptions
            {
                Set = setCard
            });
        }

        void OpenCard(MinerCollectionItem card)
        {
            // Only Card is filled with the miner id, so the popup looks the card up across all
            // sets.
            UiBuilder.CreateWindowWithOptions<CollectionCardPopUp>(new CollectionCardPopUpWindowOptions
            {
                Card = card.Id
            });
        }
    }

    /// <summary>
    /// Set is a set id that Prepare resolves through IMinersCollection.GetSet.
    /// </summary>
    public class CollectionSetWindowOptions : IWindowOptions
    {
        public string Set
        {
            get;
            set;
        }
    }
}
