/*
 * Two views that give their generic base a feature unlock level. The map reads MapUnlockLevel and
 * the towns feature reads UnlockLevel, both from TownsConfig.General.
 */
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Towns;
using GalraLio.PowerMiners.Game.Towns.Logic;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    public class ShowWhenMapAvailable : ShowWhenFeatureAvailable<MapFeature>
    {
        [Inject] public TownsConfig TownsConfig { get; set; }

        protected override int FeatureUnlockLevel => TownsConfig.General.MapUnlockLevel;
    }
    
    public class ShowWhenTownsAvailable : ShowWhenFeatureAvailable<TownsFeature>
    {
        [Inject] public TownsConfig Config { get; set; }

        protected override int FeatureUnlockLevel => Config.General.UnlockLevel;
    }
}
