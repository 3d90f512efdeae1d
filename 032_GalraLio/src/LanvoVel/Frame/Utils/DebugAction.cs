using System;

namespace LanvoVel.Frame.Utils
{
    /// <summary>
    /// A developer action that HotKeyActionsHolder runs when its input is given.
    /// </summary>
    public abstract class DebugAction
    {
        public abstract Action Action { get; }

        /// <summary>
        /// Read once a frame; true when the action's input was given in this frame.
        /// </summary>
        public abstract bool IsTriggered();
    }
}
