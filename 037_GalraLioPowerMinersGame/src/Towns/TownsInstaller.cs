/*
 * Wires the towns module into the injection container. It binds managers, providers, signals and
 * commands, maps a save-game type, and registers the save data and the towns config. The nested
 * initializer first prepares the towns manager. It then registers the shop price and lock
 * providers, the towns and map features, and four tutorials. A town switch request runs the switch
 * command and then the offline-earnings collection command, in that order.
 */
using Newtonsoft.Json;
using GalraLio.Core.Shop;
using GalraLio.Modules;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Saves.Data;
using GalraLio.PowerMiners.Game.Towns;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Logic.Bonuses;
using GalraLio.PowerMiners.Game.Towns.Logic.Saves;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.PowerMiners.Game.Towns.Tutorial;
using GalraLio.PowerMiners.Game.Towns.Views;
using GalraLio.PowerMiners.Tutorial.Logic;
using GalraLio.Shared.Data.Serialization;
using GalraLio.Utils;
using Fenradex.Core.Features;

namespace GalraLio.PowerMiners.Game.Towns
{
public class TownsInstaller : AddonInstaller
{
    public override ILogicComponentInitializer LogicInitializer => new TownsInitializer();

    public override string Name => "Core.Towns";

    protected override void ExecuteAfterBind() {
        // Both interfaces are bound in one binding to a single TownsManager singleton.
        InjectionBinder
            .Bind<ITownsManager>().Bind<IUnlockedMinesProvider>()
            .To<TownsManager>().ToSingleton();
        InjectionBinder.Bind<IMergeBucksRewarder>().To<MergeBucksRewarder>().ToSingleton();
        InjectionBinder.Bind<IBuildingImageProvider>().To<BuildingImageProvider>().ToSingleton();
        InjectionBinder.Bind<ITownResourcesProvider>().To<TownResourcesProvider>().ToSingleton();

        InjectionBinder.Bind<IParametersScopeProvider>().To<TownScopesProvider>().ToSingleton();

        InjectionBinder.Bind<ISaveMetaExtractor>().To<MinersSaveMetaExtractor>().ToSingleton();
        InjectionBinder.Bind<TownsSaveWatchdog>().ToSingleton();

        // No ToSingleton here, so each injection gets a new generator.
        InjectionBinder.Bind<BuildingBonusGenerator>().To<BuildingBonusGenerator>();

        InjectionBinder.Bind<BuildingUpgraded>().ToSingleton();
        InjectionBinder.Bind<BonusBecomePending>().ToSingleton();
        InjectionBinder.Bind<BonusReadyToCollect>().ToSingleton();

        InjectionBinder.Bind<TownLoaded>().ToSingleton();
        InjectionBinder.Bind<BuildingTapped>().ToSingleton();

        InjectionBinder.Bind<MapEarningScheduleUpdate>().ToSingleton();
        InjectionBinder.Bind<MapEarningScheduleUpdater>().ToSingleton();

        CommandBinder.Bind<BuildingUpgraded>().To<BuildingUpgradedCommand>();
        CommandBinder.Bind<TownCompleted>().To<TownCompletedCommand>();

        // InSequence makes offline-earnings collection start only after SwitchTownCommand has run.
        CommandBinder.Bind<TownSwitchRequested>()
            .To<SwitchTownCommand>()
            .To<Flow.CollectOfflineEarningsCommand>()
            .InSequence();

        // Maps the type name MergeEarningsBonus, with an empty first part, to its descriptor type
        // for save-game serialization.
        SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "MergeEarningsBonus",
            typeof(MergeEarningsBonusDescriptor)));

        SaveInjector.Register<TownsSaveData>();

        RegisterObjectToConfigure<TownsConfig>();
    }

    /// <summary>
    /// Runs once the bindings above exist, so each injected member resolves to the singletons bound
    /// in ExecuteAfterBind.
    /// </summary>
    private class TownsInitializer : ILogicComponentInitializer {
        [Inject] public ITownsManager TownsManager { get; set; }

        [Inject] public TownsSaveWatchdog TownsSaveWatchdog { get; set; }
        
        [Inject] public IShop Shop { get; set; }
        [Inject] public ITutor Tutor { get; set; }

        [Inject] public Fenradex.Core.Features.IFeatureSet FeatureSet { get; set; }

        [Inject] public IMergeBucksRewarder BucksRewarder { get; set; }

        public void Prepare() {
            (TownsManager as Game.Logic.LogicComponent).Prepare();

            Shop.RegisterPriceProvider(new BuildingPriceProvider());
            Shop.RegisterLockProvider(new BuildingLockProvider());
            Shop.RegisterLockProvider(new MinersStarsLockProvider());

            FeatureSet.RegisterFeature(new TownsFeature());
            FeatureSet.RegisterFeature(new MapFeature());

            Tutor.RegisterTutorial(new TownTutorial());
            Tutor.RegisterTutorial(new MapTutorial());
            Tutor.RegisterTutorial(new SecondBoosterTutorial());
            Tutor.RegisterTutorial(new CollectAllButtonTutorial());
        }

        /// <summary>
        /// The setter discards the value. Injecting it makes the container resolve, and so
        /// construct, the singleton updater.
        /// </summary>
        [Inject] public MapEarningScheduleUpdater MapEarningScheduleUpdater { set => _ = value; }
    }
}
}
