/*
 * Asks Unity to quit the application when the command runs.
 */
using LanvoVel.Shared;
using UnityEngine;

namespace GalraLio.Shared.Strange
{
    public class QuitCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public bool CriticalError { get; set; }

        public override void Execute()
        {
            Application.Quit();
        }
    }
}
