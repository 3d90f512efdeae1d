/*
 * Delays its step by the seconds passed to the constructor, by awaiting that float value directly.
 */
using System.Threading.Tasks;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class WaitTutorialAction : ScriptableTutorialAction
    {
        public float seconds;

        public WaitTutorialAction(float seconds)
        {
            this.seconds = seconds;
        }

        protected override async Task ExecuteInternal()
        {
            await seconds;
        }
    }
}
