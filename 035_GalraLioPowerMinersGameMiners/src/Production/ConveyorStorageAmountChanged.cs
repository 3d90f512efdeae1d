/*
 * Signal carrying the conveyor storage total after AddToStorage or after a confirmed processing
 * step.
 */
using strange.extensions.signal.impl;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.PowerMiners.Game.Miners.Production
{
    public class ConveyorStorageAmountChanged : Signal<Amount>
    {
    }
}
