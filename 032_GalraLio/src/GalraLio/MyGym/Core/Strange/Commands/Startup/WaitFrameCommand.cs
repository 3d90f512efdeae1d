/*
 * Delays the command sequence by one frame: Retain keeps the command pending until the coroutine
 * resumes on the next frame and calls Release.
 */
using System.Collections;
using strange.extensions.command.impl;
using LanvoVel.Shared.Strange;

namespace GalraLio.MyGym.Core.Strange.Commands.Startup
{
    public class WaitFrameCommand : Command
    {
        [Inject]
        public ICoroutineProvider Coroutiner { get; set; }

        public override void Execute()
        {
            Retain();
            Coroutiner.StartCoroutine(Coroutine());
        }

        private IEnumerator Coroutine()
        {
            yield return null;
            Release();
        }
    }
}
