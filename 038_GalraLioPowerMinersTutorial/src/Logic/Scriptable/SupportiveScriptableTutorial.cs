/*
 * A tutorial that shares one injected checker with other tutorials. Prepare registers it with that
 * checker, which must happen before the checker can start it, and a restart removes it from the
 * checker's pending list.
 */
using strange.extensions.injector.api;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable
{
    public abstract class SupportiveScriptableTutorial : ScriptableTutorial
    {
        [Inject] public SupportiveTutorialsConditionChecker Checker { get; set; }
        public override ITutorialConditionChecker ConditionChecker => Checker;

        public override void Prepare()
        {
            base.Prepare();
            Checker.Register(this);
        }

        public override void OnTutorialRestarted()
        {
            Checker.OnTutorialRestarted(this);
        }
    }
}
