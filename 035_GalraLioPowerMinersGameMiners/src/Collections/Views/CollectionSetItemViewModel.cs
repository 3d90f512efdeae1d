using System.ComponentModel;
using UnityWeld.Binding;

#if !RELEASE
using UnityEngine;
#endif

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    public abstract class CollectionSetItemViewModel
    {
        protected CollectionSetItemViewModel()
        {
        }
    }

    [Binding]
    public class MinerSetItemViewModel : CollectionSetItemViewModel, INotifyPropertyChanged
    {
        [Binding]
        public bool IsRare => item.Config.Rarity == Rarity.Rare;
        
        [Binding]
        public bool IsCommon => item.Config.Rarity == Rarity.Common;
        
        [Binding]
        public bool IsLegendary => item.Config.Rarity == Rarity.Legendary;

        [Binding]
        public string Id => item.Config.Id;
        
        [Binding]
        public string Name => item.Name;
        
        [Binding]
        public bool Closed => !item.IsOpened;
        
        bool isNew;
        
        [Binding]
        public bool IsNew
        {
            get => isNew;
            private set
            {
                if (isNew == value)
                {
                    return;
                }

                isNew = value;
                OnPropertyChanged(nameof(IsNew));
            }
        }
        
        public static MinerSetItemViewModel Default => new MinerSetItemViewModel(new MinerCollectionItem(new MinerCollectionItemConfig(), false, false), item => { });

        readonly MinerCollectionItem item;
        readonly System.Action<MinerCollectionItem> clickAction;

        public event PropertyChangedEventHandler PropertyChanged;

        public MinerSetItemViewModel(MinerCollectionItem item, System.Action<MinerCollectionItem> clickAction)
        {
            this.item = item;
            this.clickAction = clickAction;
            IsNew = item.IsNew;
        }

        [Binding]
        public void ClickAction()
        {
            IsNew = false;
            clickAction?.Invoke(item);
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
