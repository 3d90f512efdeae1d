/*
 * Registers the miners module with the StrangeIoC container: services and signals as singletons,
 * mine parts as fresh instances, signal-to-command mappings, save data types, configs, save type
 * names for bonus descriptors and icon sets. ExecuteAfterBind performs all of this binding, while
 * LogicInitializer and ProvideHotKeys supply the module's initializer and its debug hot keys.
 * Because signals are bound as singletons, every class injected with the same signal type, such as
 * MineCell and MineCellFeature, dispatches and listens on one shared instance.
 */
using System;
using System.Collections.Generic;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Collections;
using GalraLio.PowerMiners.Game.Miners.Collections.Views;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Logic;
using GalraLio.PowerMiners.Game.Miners.Mines.Shop.FreeUpgrade;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Resource;
using GalraLio.PowerMiners.Game.Miners.Sounds;
using GalraLio.PowerMiners.Game.Miners.Tasks;
using GalraLio.PowerMiners.Game.Miners.Tutorial;
using GalraLio.PowerMiners.Game.Miners.Tutorial.Hints;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Commands;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Towns.Commands;
using GalraLio.PowerMiners.Game.Towns.Logic.Bonuses;
using GalraLio.PowerMiners.RateUs;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.Shared.Data.Serialization;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Views.Ui;
using strange.extensions.injector.api;
using GalraLio.Modules;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using LanvoVel.Frame.Utils;
using LanvoVel.Shared.Strange;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners {
	public class MinersInstaller : AddonInstaller {
		/// <summary>
		/// Each read of this property creates a new MinersInitializer.
		/// </summary>
		public override ILogicComponentInitializer LogicInitializer => new MinersInitializer();

		public override string Name => "Core.Miners";

		private class ShowDebugWindowAction : HotKeyAction {
			[Inject] public UiBuilder UiBuilder { get; set; }

			public override KeyCode Code => KeyCode.Return;

			public override Action Action => (() => {
			});
		}

		private class DropMinerAction : HotKeyAction {
			[Inject] public IMinesManager MinesManager { get; set; }

			public override KeyCode Code => KeyCode.D;

			/// <summary>
			/// Pressing D drops a gold crate, marked with the Debug origin, into the current mine,
			/// holding a new miner at that mine's MergedMaximum.
			/// </summary>
			public override Action Action => (() => {
				Mine mine = MinesManager.GetCurrentMine();
				mine.DropCrate(new Miner(mine.MergedMaximum), CrateType.Gold, CrateOrigin.Debug, false);
			});
		}

		protected override void ExecuteAfterBind() {
			// Groups the balloon offer and free box bindings with the BonusUnlocked command; it
			// runs partway through the method, after the service bindings.
			void BindBonuses() {
				InjectionBinder.Bind<IBalloonPlanner>().To<BalloonPlanner>().ToSingleton();
				InjectionBinder.Bind<IBalloonOfferGenerator>().To<BalloonOfferGenerator>().ToSingleton();
				InjectionBinder.Bind<FreeBoxPlanner>().ToSingleton();
				InjectionBinder.Bind<BalloonOfferAccepted>().ToSingleton();
				InjectionBinder.Bind<BalloonOfferRefused>().ToSingleton();
				InjectionBinder.Bind<BalloonOfferProposed>().ToSingleton();
				InjectionBinder.Bind<BalloonOfferIgnored>().ToSingleton();

				CommandBinder.Bind<BonusUnlocked>().To<BonusUnlockedCommand>();
			}

			// Both interface keys share one binding, so IMinesManager and IMineVisitTimeChecker
			// resolve to the same MinesManager instance.
			InjectionBinder.Bind<IMinesManager>().Bind<IMineVisitTimeChecker>().To<MinesManager>().ToSingleton();

			InjectionBinder
				.Bind<IMinerUnlockPrizesProvider>()
				.To<MinerUnlockPrizesProvider>()
				.ToSingleton();
			InjectionBinder.Bind<IMineIncomeInPeriodCalculator>().To<MineIncomeInPeriodCalculator>().ToSingleton();

			InjectionBinder.Bind<IInGameHintProvider>().To<InGameHintProvider>().ToSingleton();
			InjectionBinder.Bind<IMinerViewProvider>().To<MinerViewProvider>().ToSingleton();

			InjectionBinder.Bind<IOfflineEarningsCalculator>().To<OfflineEarningsCalculator>().ToSingleton();

			// A single shared chooser means a ChangeChooserTo call changes cell selection for
			// every class injected with ICellChooser until ResetToDefault.
			InjectionBinder.Bind<ICellChooser>().To<ConfigurableCellChooser>().ToSingleton();

			InjectionBinder.Bind<IMinersCollection>().To<MinersCollection>().ToSingleton();

			InjectionBinder
				.Bind<SupportiveTutorialsConditionChecker>()
				.To<AfterMergeSupportiveTutorialsChecker>()
				.ToSingleton();
			

			InjectionBinder.Bind<MinerSounds>().ToSingleton();
			InjectionBinder.Bind<MineViewLoader>().ToSingleton();

			InjectionBinder.Bind<MinerRestrictions>().ToSingleton();

			BindBonuses();

			// Cell signals must be singletons, because MineCell injects CellInitialized,
			// CellPurchased and CellBecomeEmpty and listeners elsewhere must receive the same
			// instances.
			InjectionBinder.Bind<CellInitialized>().ToSingleton();
			InjectionBinder.Bind<CellPurchased>().ToSingleton();
			InjectionBinder.Bind<Tapped>().ToSingleton();
			InjectionBinder.Bind<CellBecomeEmpty>().ToSingleton();
			InjectionBinder.Bind<CellAvailableToPurchase>().ToSingleton();
			InjectionBinder.Bind<MinesSaveWatchdog>().ToSingleton();

			InjectionBinder.Bind<CurrencyEarnedManually>().ToSingleton();
			// Without ToSingleton these four types yield a new instance on each request, so every
			// mine gets its own queue, conveyor, zone and Mine object.
			InjectionBinder.Bind<MinerTasksQueue>().To<MinerTasksQueue>();
			InjectionBinder.Bind<MineConveyor>().To<MineConveyor>();
			InjectionBinder.Bind<MiningZone>().To<MiningZone>();
			InjectionBinder.Bind<Mine>().To<Mine>();

			InjectionBinder.Bind<ConveyorLevelUpgraded>().ToSingleton();
			InjectionBinder.Bind<MineLevelUpgraded>().ToSingleton();
			InjectionBinder.Bind<MineSwitched>().ToSingleton();
			InjectionBinder.Bind<MineSwitchingFinished>().ToSingleton();

			InjectionBinder.Bind<CrateDropped>().ToSingleton();
			InjectionBinder.Bind<TryOpenCrate>().ToSingleton();
			InjectionBinder.Bind<MinerSpawned>().ToSingleton();

			InjectionBinder.Bind<ResetMinersMovement>().ToSingleton();
			InjectionBinder.Bind<MoveMinerToCell>().ToSingleton();
			InjectionBinder.Bind<MinerMovedToCell>().ToSingleton();
			InjectionBinder.Bind<MinersSwapped>().ToSingleton();
			InjectionBinder.Bind<MinersMerging>().ToSingleton();
			InjectionBinder.Bind<MinersMerged>().ToSingleton();
			InjectionBinder.Bind<MinerRecycled>().ToSingleton();
			InjectionBinder.Bind<MinerReceived>().ToSingleton();
			InjectionBinder.Bind<MergedMinerAppeared>().ToSingleton();
			InjectionBinder.Bind<NewMinersCountChanged>().ToSingleton();
			InjectionBinder.Bind<CollectionSetPrizeClaimed>().ToSingleton();
			InjectionBinder.Bind<CollectionSetComplete>().ToSingleton();
			InjectionBinder.Bind<NewMinerUnlockedWindowClosed>().ToSingleton();
			
			InjectionBinder.Bind<MinerStartedToWork>().ToSingleton();
			InjectionBinder.Bind<MinerStoppedWorking>().ToSingleton();
			InjectionBinder.Bind<MinerDragStarted>().ToSingleton();

			InjectionBinder.Bind<ConveyorStorageAmountChanged>().ToSingleton();
			
			InjectionBinder.Bind<IFreeMinerUpgradeWorker>().To<FreeMinerUpgradeWorker>().ToSingleton();

			// Dispatching these signals runs the bound command, creating a new command instance on
			// each dispatch.
			CommandBinder.Bind<TryPurchaseCell>().To<TryPurchaseCellCommand>();
			CommandBinder.Bind<TryMoveMiner>().To<TryMoveMinerCommand>();
			// The three commands run in sequence, each starting only after the previous one
			// finishes: first the unlock window, then the rate-us check, then the wrapper for
			// NewMinerUnlockedWindowClosed. MineCellFeature also listens to this same signal
			// directly.
			CommandBinder.Bind<NewMinerUnlocked>()
			             .To<ShowMinerUnlockedWindowCommand>()
			             .To<TryShowRateUsWindowCommand>()
			             .To<SignalWrapper<NewMinerUnlockedWindowClosed>>()
			             .InSequence();
			CommandBinder.Bind<TryMoveMinerToCell>().To<TryMoveMinerToCellCommand>();

			// Registers the mines and collection save types with the save system so they can be
			// injected and persisted.
			SaveInjector.Register<MinesSaveData>();
			SaveInjector.Register<CollectionSaveData>();

			// Registers both config types so they are filled in during configuration before the
			// game uses them.
			RegisterObjectToConfigure<MiningConfig>();
			RegisterObjectToConfigure<CollectionsConfig>();

			// Each name string is paired with a bonus descriptor type in the save mapping, so
			// renaming one changes which saved entries resolve to that type.
			SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "MinersDiscountBonus",
				typeof(MinersDiscountBonusDescriptor)));
			SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "MineIncomeBonus",
				typeof(MineIncomeBonusDescriptor)));
			SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "DropFewCratesBonus",
				typeof(DropFewCratesBonusDescriptor)));
			SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "MultiplyEarningsBonus",
				typeof(MultiplyEarningsBonusDescriptor)));
			SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "ConveyorSpeedBonus",
				typeof(ConveyorSpeedBonusDescriptor)));
			SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "TapEarningsBonus",
				typeof(TapEarningsBonusDescriptor)));
			
			Icons.Register<MineResourceIcons>();
			Icons.Register<CollectionIcons>();
		}

		/// <summary>
		/// Yields the two debug hot key actions lazily, in the order they are listed.
		/// </summary>
		protected override IEnumerable<DebugAction> ProvideHotKeys() {
			yield return new ShowDebugWindowAction();
			yield return new DropMinerAction();
		}
	}
}
