/*
 * Base runner that accepts a tutorial exactly when it is of type T.
 */
namespace GalraLio.PowerMiners.Tutorial.Logic
{
    public abstract class TutorialRunner<T> : ITutorialRunner where T : ITutorial
    {
        public abstract void Run(ITutorial tutorial);

        public bool CanRun(ITutorial tutorial)
        {
            return tutorial is T;
        }
    }
}
