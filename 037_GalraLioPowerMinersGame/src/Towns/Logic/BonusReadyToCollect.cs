/*
 * Signal carrying a Bonus and a Building. BonusesReadyToCollectIndicator recounts whenever it
 * fires.
 */
using GalraLio.PowerMiners.Game.Miners.Bonuses;

namespace GalraLio.PowerMiners.Game.Towns.Logic {
    public class BonusReadyToCollect : strange.extensions.signal.impl.Signal<Bonus, Building> { }
}
