/*
 * Carousel plate for ShopFeature; all of its behavior is inherited from FeatureCarouselPlate.
 */
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;

namespace GalraLio.PowerMiners.Game.Miners.Mines.Shop.Views
{
    public class ShopPlate : FeatureCarouselPlate<ShopFeature>
    {
    }
}
