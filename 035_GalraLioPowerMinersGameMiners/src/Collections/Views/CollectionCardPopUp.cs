using System.ComponentModel;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using LanvoVel.Shared.Ui;
using UnityWeld.Binding;
using System.Linq;

#if !RELEASE
using UnityEngine;
#endif

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    [Binding]
    public class CollectionCardPopUp : Window<CollectionCardPopUpWindowOptions>, INotifyPropertyChanged
    {
        IMinersCollection collection;

        [Inject]
        public IMinersCollection Collection
        {
            get => collection;
            set
            {
                if (Equals(collection, value))
                {
                    return;
                }

                collection = value;
                OnPropertyChanged(nameof(Collection));
            }
        }

        protected override CollectionCardPopUpWindowOptions DefaultOptions => new CollectionCardPopUpWindowOptions();
        public override bool CloseOnBackgroundClick => true;

        CollectionSetItemViewModel itemViewModel = MinerSetItemViewModel.Default;

        [Binding]
        public CollectionSetItemViewModel Item
        {
            get => itemViewModel;
            private set
            {
                if (Equals(itemViewModel, value))
                {
                    return;
                }

                itemViewModel = value;
                OnPropertyChanged(nameof(Item));
            }
        }

        public override bool IsPopup => true;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override void Prepare()
        {
            if (Options.Card != null)
            {
                var card = Collection.GetAllSets().SelectMany(set => set.Items).First(item => item.Id == Options.Card);
                Item = new MinerSetItemViewModel(card, item =>
                {
                });
            }
            else
            {
                Item = new SetItemViewModel(Options.Set, set =>
                {
                }, set =>
                {
                });
            }
        }
    }

    public class CollectionCardPopUpWindowOptions : IWindowOptions
    {
        public string Card
        {
            get;
            set;
        }
        
        public MinersCollectionSet Set
        {
            get;
            set;
        }
    }
}
