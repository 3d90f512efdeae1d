using System;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    /// <summary>
    /// Runs StopAction when the particle system on this object stops.
    /// </summary>
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleSystemStoppedListener : MonoBehaviour
    {
        public Action StopAction { get; set; }

        // Called by Unity when the particle system stops (its stop action set to Callback).
        private void OnParticleSystemStopped()
        {
            StopAction?.Invoke();
        }
    }
}
