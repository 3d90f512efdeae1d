/*
 * Command that, when executed, asks the injected tutor to start whichever tutorials it considers
 * needed.
 */
using strange.extensions.command.impl;

namespace GalraLio.PowerMiners.Tutorial.Logic.Commands
{
    public class StartNeededTutorialsCommand : Command
    {
        [Inject] public ITutor Tutor { get; set; }

        public override void Execute()
        {
            Tutor.StartNeededTutorials();
        }
    }
}
