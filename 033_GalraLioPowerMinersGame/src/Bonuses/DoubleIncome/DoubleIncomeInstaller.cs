/*
 * Registers double income with the game: binds one shared provider and status signal, asks for its
 * config to be filled from remote configuration, registers its save component, and at logic
 * start-up prepares the provider and registers the feature and tutorial.
 */
using Fenradex.Core.Features;
using GalraLio.Modules;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Config;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Tutorial;
using GalraLio.PowerMiners.Tutorial.Logic;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome
{
    /// <summary>
    /// Double income: its config, provider, status signal, feature and tutorial.
    /// </summary>
    public class DoubleIncomeInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer => new DoubleIncomeInitializer();

        public override string Name => "Core.DoubleIncome";

        protected override void ExecuteAfterBind()
        {
            // ToSingleton gives every injection the same provider, so its per-mine state is
            // shared.
            InjectionBinder.Bind<IDoubleIncomeProvider>().To<DoubleIncomeProvider>().ToSingleton();
            InjectionBinder.Bind<DoubleIncomeStatusChanged>().ToSingleton();

            RegisterObjectToConfigure<DoubleIncomeConfig>();

            SaveInjector.Register<DoubleIncomeSaveData>();
        }

        private class DoubleIncomeInitializer : ILogicComponentInitializer
        {
            [Inject] public IFeatureSet FeatureSet { get; set; }
            [Inject] public ITutor Tutor { get; set; }
            [Inject] public IDoubleIncomeProvider DoubleIncomeProvider { get; set; }

            /// <summary>
            /// The cast holds only while IDoubleIncomeProvider stays bound to DoubleIncomeProvider;
            /// another binding would throw InvalidCastException here.
            /// </summary>
            public void Prepare()
            {
                ((DoubleIncomeProvider) DoubleIncomeProvider).Prepare();
                FeatureSet.RegisterFeature(new DoubleIncomeFeature());
                Tutor.RegisterTutorial(new DoubleIncomeTutorial());
            }
        }
    }
}
