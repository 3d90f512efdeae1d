using System.Linq;
using UnityEngine;

namespace LanvoVel.Frame.Utils
{
    /// <summary>
    /// Runs on a left click made while all its keys are held.
    /// </summary>
    public abstract class MouseClickAction : DebugAction
    {
        protected abstract KeyCode[] Codes { get; }

        public override bool IsTriggered() => Input.GetMouseButtonDown(0) && Codes.All(Input.GetKey);
    }
}
