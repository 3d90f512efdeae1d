/*
 * A signal with no arguments, dispatched by the parameter provider when a price-changing modifier
 * is registered, stopped or removed.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    public class PricesModified : Signal
    {
    }
}
