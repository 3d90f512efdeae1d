/*
 * Signal carrying the SessionDate of a session that has started.
 */
using strange.extensions.signal.impl;

namespace LanvoVel.FrameClient.Shared.Utils.Session
{
    [Implements]
    public sealed class SessionStarted : Signal<SessionDate> { }
}
