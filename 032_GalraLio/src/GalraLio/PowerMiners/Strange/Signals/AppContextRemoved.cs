/*
 * Parameterless signal type with no payload, bound through Implements.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Strange.Signals {
    [Implements]
    public sealed class AppContextRemoved : Signal {
    }
}
