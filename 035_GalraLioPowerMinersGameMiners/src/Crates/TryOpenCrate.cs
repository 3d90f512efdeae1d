/*
 * Two-argument signal: a crate and a boolean flag.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners.Crates
{
    public class TryOpenCrate : Signal<Crate, bool>
    {
    }
}
