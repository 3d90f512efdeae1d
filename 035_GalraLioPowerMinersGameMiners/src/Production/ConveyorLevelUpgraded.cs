/*
 * Signal carrying the conveyor's level right after MineConveyor.Upgrade increments it.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners.Production
{
    public class ConveyorLevelUpgraded : Signal<int>
    {
    }
}
