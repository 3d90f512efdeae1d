using UnityEngine;

namespace LanvoVel.Frame.Utils
{
    /// <summary>
    /// Runs when its key is pressed.
    /// </summary>
    public abstract class HotKeyAction : DebugAction
    {
        public abstract KeyCode Code { get; }

        public override bool IsTriggered() => Input.GetKeyDown(Code);
    }
}
