using Shared.Kernel;
using Shared.Strange;
using strange.extensions.signal.impl;
using GalraLio.PowerMiners.Game.Miners.Signals;

namespace GalraLio.PowerMiners.Strange.Signals {
    /// <summary>
    /// Signal with no payload; dispatching it carries only the fact of removal.
    /// </summary>
    [Implements]
    public sealed class AppContextRemoved : Signal {
    }
}
