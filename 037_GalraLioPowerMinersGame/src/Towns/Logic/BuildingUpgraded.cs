/*
 * Signal carrying a building and whether its change should be animated.
 */
using strange.extensions.signal.impl;
using GalraLio.Shared.Utils;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class BuildingUpgraded : Signal<Building, Animated>
    {
    }
}
