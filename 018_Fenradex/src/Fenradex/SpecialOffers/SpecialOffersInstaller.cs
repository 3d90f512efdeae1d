/*
 * Registers the special-offers addon with the injection container. The offer provider, the view
 * provider and the three offer signals are bound as singletons. Trigger types get save-game names,
 * and the offers config and save data are registered. A command chain is bound to run after the
 * new-miner window closes, and the nested initializer prepares the bound offers provider during
 * logic setup.
 */
using Fenradex.SpecialOffers.Configs;
using Fenradex.SpecialOffers.Logic;
using Fenradex.SpecialOffers.Triggers;
using Fenradex.StarterPack.Views;
using GalraLio.Modules;
using GalraLio.PowerMiners.Tutorial.Logic.Commands;
using GalraLio.Shared.Data.Serialization;
using GalraLio.MyGym.Logic.Common.Triggers;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Mines.Logic.Triggers;

namespace Fenradex.SpecialOffers
{
    public class SpecialOffersInstaller : AddonInstaller
    {
        protected override void ExecuteAfterBind()
        {
            InjectionBinder.Bind<IOffersProvider>()
                .To<SpecialOffersProvider>().ToSingleton();

            InjectionBinder.Bind<IOfferViewProvider>()
                .To<ResourcesOfferViewsLoader>().ToSingleton();

            InjectionBinder.Bind<SpecialOfferStateChanged>().ToSingleton();
            InjectionBinder.Bind<SpecialOfferActivated>().ToSingleton();
            InjectionBinder.Bind<SpecialOfferDeactivated>().ToSingleton();

            // When the new-miner-unlocked window closes, pending offers are activated and shown
            // first; tutorials start only afterwards, because InSequence runs the commands one
            // after another.
            CommandBinder.Bind<NewMinerUnlockedWindowClosed>()
                .To<ActivatePendingOffersAndShowCommand>()
                .To<StartNeededTutorialsCommand>()
                .InSequence();

            // Each trigger type is mapped to a type name so that triggers stored in a save can be
            // turned back into these classes.
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "LevelTrigger", typeof(LevelTrigger)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "StarterPackCompletedTrigger", typeof(StarterPackCompletedTrigger)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "TimeTrigger", typeof(TimeTrigger)));

            RegisterObjectToConfigure<SpecialOffersConfigs>();

            SaveInjector.Register<SpecialOffersSaveData>();
        }

        public override string Name => "Fenradex.SpecialOffers";

        /// <summary>
        /// A new initializer instance is created on each read of this property.
        /// </summary>
        public override ILogicComponentInitializer LogicInitializer => new StarterPackInitializer();

        private sealed class StarterPackInitializer : ILogicComponentInitializer
        {
            [Inject]
            public IOffersProvider OffersProvider { get; set; }

            /// <summary>
            /// The cast requires the class bound to IOffersProvider to derive from LogicComponent;
            /// otherwise it throws InvalidCastException.
            /// </summary>
            public void Prepare()
            {
                ((LogicComponent)OffersProvider).Prepare();
            }
        }
    }
}
