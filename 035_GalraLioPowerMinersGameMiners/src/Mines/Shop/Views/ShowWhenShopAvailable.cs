/*
 * Shows or hides its object according to ShopFeature availability. The unlock level comes from the
 * injected ShopConfig, not a fixed value.
 */
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet.Configs;
using GalraLio.PowerMiners.Game.Towns.Views;

namespace GalraLio.PowerMiners.Game.Miners.Mines.Shop.Views
{
    public class ShowWhenShopAvailable : ShowWhenFeatureAvailable<ShopFeature>
    {
        [Inject] public ShopConfig ShopConfig { get; set; }

        protected override int FeatureUnlockLevel => ShopConfig.General.ShopUnlockLevel;
    }
}
