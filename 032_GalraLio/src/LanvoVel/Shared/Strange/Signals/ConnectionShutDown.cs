using strange.extensions.signal.impl;

namespace LanvoVel.Shared.Strange.Signals
{
    /// <summary>
    /// The server connection was lost or closed.
    /// </summary>
    [Implements]
    public class ConnectionShutDown : Signal
    {
    }
}
