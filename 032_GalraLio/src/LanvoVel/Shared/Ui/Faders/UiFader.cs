using System;
using UnityEngine;

namespace LanvoVel.Shared.Ui.Faders
{
    /// <summary>
    /// Shows and hides the window it sits on; onFinished runs when the animation ends.
    /// </summary>
    public abstract class UiFader : MonoBehaviour
    {
        public abstract void FadeIn(Action onFinished = null);

        public abstract void FadeOut(Action onFinished = null);
    }
}
