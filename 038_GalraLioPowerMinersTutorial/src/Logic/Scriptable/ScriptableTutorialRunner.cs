/*
 * Runs a scriptable tutorial by calling its Perform, which returns before the steps finish because
 * it is async void.
 */
namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable
{
    public class ScriptableTutorialRunner : TutorialRunner<ScriptableTutorial>
    {
        public override void Run(ITutorial tutorial)
        {
            tutorial.Perform();
        }
    }
}
