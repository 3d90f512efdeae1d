/*
 * Sets up the tutorial module. One Tutor singleton answers both ITutorialChecker and ITutor, and
 * its save data type is registered with the save system. The initializer then prepares the tutor
 * and registers TutorialsFeature, which Tutor checks before running any tutorial.
 */
using GalraLio.Modules;
using GalraLio.MyGym.Logic.Core.Saves;
using Fenradex.Core.Features;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Tutorial.Logic;
using GalraLio.PowerMiners.Tutorial.Logic.Feature;
using GalraLio.Shared.Core;

namespace GalraLio.PowerMiners.Tutorial
{
    public class TutorialsInstaller : AddonInstaller
    {
        public override string Name => "Core.Tutorial";

        protected override void ExecuteAfterBind()
        {
            InjectionBinder.Bind<ITutorialChecker>()
                .Bind<ITutor>().To<Logic.Tutor>().ToSingleton();

            SaveInjector.Register<TutorialSaveData>();
        }

        public override ILogicComponentInitializer LogicInitializer => new Initializer();

        private class Initializer : ILogicComponentInitializer
        {
            [Inject]
            public ITutor Tutor { get; set; }
            
            [Inject]
            public IFeatureSet FeatureSet { get; set; }
            
            /// <summary>
            /// Prepares the tutor through its LogicComponent base, which the cast requires the
            /// bound ITutor to be.
            /// </summary>
            public void Prepare()
            {
                ((LogicComponent)Tutor).Prepare();
                FeatureSet.RegisterFeature(new TutorialsFeature());
            }
        }
    }
}
