/*
 * Turns miner, crate, mine-switch and conveyor events into save requests. Every handler ignores
 * its arguments and dispatches SaveRequested with SaveType.Slow. Init subscribes all handlers once
 * injection is complete.
 */
using strange.extensions.context.api;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners
{
	public class MinesSaveWatchdog
	{
		[Inject]
		public MinerMovedToCell MinerMovedToCell { get; set; }

		[Inject]
		public MinersSwapped MinersSwapped { get; set; }

		[Inject]
		public MinerSpawned MinerSpawned { get; set; }

		[Inject]
		public SaveRequested SaveRequested { get; set; }

		[Inject]
		public MinersMerging MinersMerging { get; set; }

		[Inject]
		public MineSwitched MineSwitched { get; set; }

		[Inject]
		public CrateDropped CrateDropped { get; set; }

		[Inject]
		public MinerStartedToWork MinerStartedToWork { get; set; }

		[Inject]
		public MinerStoppedWorking MinerStoppedWorking { get; set; }

		[Inject]
		public ConveyorLevelUpgraded ConveyorLevelUpgraded { get; set; }

		[Inject]
		public ConveyorStorageAmountChanged ConveyorStorageAmountChanged { get; set; }

		/// <summary>
		/// Every subscribed event funnels here, so changing the save type changes it for all of
		/// them at once.
		/// </summary>
		private void RequestSave()
		{
			SaveRequested.Dispatch(SaveType.Slow);
		}

		/// <summary>
		/// PostConstruct runs Init after the injected signals are set, which the AddListener calls
		/// need.
		/// </summary>
		[PostConstruct]
		public void Init()
		{
			MinerSpawned.AddListener(OnMinerSpawned);
			MinerMovedToCell.AddListener(OnMinerMovedToCell);
			MinersSwapped.AddListener(OnMinersSwapped);
			// Merging reuses the swap handler because both signals carry two miners.
			MinersMerging.AddListener(OnMinersSwapped);
			CrateDropped.AddListener(OnCrateDropped);
			MineSwitched.AddListener(OnMineSwitched);
			MinerStartedToWork.AddListener(OnWorkChanged);
			MinerStoppedWorking.AddListener(OnWorkChanged);
			// The lambda forwards the upgraded level to the same handler that storage amount
			// changes use.
			ConveyorLevelUpgraded.AddListener(level => OnConveyorNeedSave(level));
			ConveyorStorageAmountChanged.AddListener(OnConveyorNeedSave);
		}

		/// <summary>
		/// Each handler below discards its signal arguments and only requests a save.
		/// </summary>
		private void OnMineSwitched(Mine b)
		{
			RequestSave();
		}

		private void OnConveyorNeedSave(Amount level)
		{
			RequestSave();
		}

		private void OnWorkChanged(Miner miner)
		{
			RequestSave();
		}

		private void OnCrateDropped(CrateDroppedArgs args)
		{
			RequestSave();
		}

		private void OnMinersSwapped(Miner arg1, Miner arg2)
		{
			RequestSave();
		}

		private void OnMinerMovedToCell(Miner arg1, MineCell arg2)
		{
			RequestSave();
		}

		private void OnMinerSpawned(MinerSpawnedArgs args)
		{
			RequestSave();
		}
	}
}
