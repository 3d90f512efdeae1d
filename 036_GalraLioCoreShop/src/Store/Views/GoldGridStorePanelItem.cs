/*
 * Grid panel showing only single-currency packs that grant Gold.
 */
using GalraLio.MyGym.Logic.Currencies;
using UnityWeld.Binding;

namespace GalraLio.Core.Shop.Store.Views
{
	[Binding]
	public class GoldGridStorePanelItem : GridStorePanelItem
	{
        protected override bool ShouldShowItem(CurrencyStoreItem item)
        {
            return item.IsCurrencyItem<Gold>();
        }
    }
}
