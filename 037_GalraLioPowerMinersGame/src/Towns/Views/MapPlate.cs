/*
 * Carousel plate for the map feature, with no behaviour beyond its generic base.
 */
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Towns;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    public class MapPlate : FeatureCarouselPlate<MapFeature>
    {
    }
}
