/*
 * Injectable scene object that exposes the editor-assigned MineFxData, which the mine view reads
 * lazily when spawning effects.
 */
using JetBrains.Annotations;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views.Game
{
    public class MineFxProvider : InjectableView<MineFxProvider>
    {
        [SerializeField, EditorAssigned] private MineFxData data;

        public MineFxData Data => data;
    }
}
