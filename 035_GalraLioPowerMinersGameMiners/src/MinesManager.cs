/*
 * Owns every mine in the game and keeps only the current one running. Prepare builds one Mine per
 * config, and Deserialize restores their progress and picks the current mine. Start then loads
 * that mine's view, registers shop items for all mines and starts the current one. SwitchMine
 * stops the current mine, records its visit time, then loads, restores and starts the target, with
 * saving blocked throughout. Visit times are kept per mine and saved by mine index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.Shared.Data;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners
{
	internal class MinesManager : SaveableComponent<MinesSaveData>, IMinesManager, IMineVisitTimeChecker
	{
		private readonly List<Mine> mines = new List<Mine>();
		/// <summary>
		/// Set only by Deserialize, so it stays null until a save has been loaded.
		/// </summary>
		private IDictionary<Mine, DateTime> lastVisits;
		private Mine currentMine = null;

		[Inject]
		public IOfflineEarningsCalculator OfflineEarningsCalculator { get; set; }
		[Inject]
		public ChangeSaveBehaviour ChangeSaveBehaviour { get; set; }
		[Inject]
		public GameIsReloading GameIsReloading { get; set; }
		[Inject]
		public IShop Shop { get; set; }
		[Inject]
		public MineViewLoader MineViewLoader { get; set; }
		[Inject]
		public MiningConfig Config { get; set; }
		[Inject]
		public MineSwitched MineSwitched { get; set; }
		[Inject]
		public MineSwitchingFinished MineSwitchingFinished { get; set; }


		[PostConstruct]
		public void Init()
		{
			// Stops the running mine when the game reloads. The null check covers a reload that
			// happens before any mine is current.
			GameIsReloading.AddListener(() => currentMine?.Stop());
		}

		public override void Prepare()
		{
			base.Prepare();
			mines.Clear();
			foreach (var mineConfig in Config.Mines)
			{
				// Mines come from the binder so their injected members are set before Prepare uses
				// MiningZone and Conveyor.
				var mine = Binder.GetInstance<Mine>();
				mine.Prepare(mineConfig);
				mines.Add(mine);
			}
		}

		/// <summary>
		/// Needs currentMine, which Deserialize sets. Shop items are registered for every mine, but
		/// only the current mine starts.
		/// </summary>
		public override async Task Start()
		{
			await MineViewLoader.LoadMine(currentMine);

			foreach (var mine in mines)
			{
				var minerConfigs = Config.GetMinersConfigsFor(mine.Index);
				foreach (var minerConfig in minerConfigs)
				{
					Shop.RegisterItem(new MinerShopItem(mine, minerConfig));
				}
				
				Shop.RegisterItem(new UpgradeConveyorShopItem(mine));
				Shop.RegisterItem(new UpgradeMineCapacityShopItem(mine));
			}
			currentMine.Start();
		}

		/// <summary>
		/// The initial save has three mines of 18 cells each, with mine 1 current.
		/// </summary>
		protected override MinesSaveData PrepareInitialSave()
		{
			return new MinesSaveData
			{
				Mines = new List<MineSaveData>()
				{
					GenerateSimpleMine(1),
					GenerateSimpleMine(2),
					GenerateSimpleMine(3)
				},
				CurrentMineId = 1
			};
		}

		/// <summary>
		/// Throws if no mine config has this index. With DefaultAmount 4, cells 1–4 are purchased
		/// and cells 5–18 are unavailable.
		/// </summary>
		private MineSaveData GenerateSimpleMine(int id)
		{
			var defaultAmount = Config.Mines.First(config => config.Index == id).Tiles.DefaultAmount;
			return new MineSaveData
			{
				Index = id,
				Cells = Enumerable
					.Range(1, 18)
					.Select(i => new MineCellSaveData
					{
						Id = i,
						State = i <= defaultAmount ? MineCellStateType.Purchased : MineCellStateType.Unavailable
					})
					.ToList(),
				MergedMaximum = 1,
				ConveyorLevel = 1,
				MineLevel = 1
			};
		}

		public override MinesSaveData Serialize()
		{
			return new MinesSaveData
			{
				Mines = mines.Select(mine => mine.Serialize()).ToList(),
				CurrentMineId = currentMine.Index,
				LastVisits = lastVisits.ToDictionary(
					pair => pair.Key.Index,
					pair => pair.Value
				)
			};
		}

		public override bool Deserialize(MinesSaveData save, DateTime lastSaveTime)
		{
			foreach (var mineSaveData in save.Mines)
			{
				var mine = mines.First(m => m.Index == mineSaveData.Index);
				mine.ApplyProgress(mineSaveData);
			}

			// A saved index that matches no prepared mine makes First throw.
			currentMine = mines.First(mine => mine.Index == save.CurrentMineId);
			lastVisits = save.LastVisits.ToDictionary(
				pair => mines.First(mine => mine.Index == pair.Key),
				pair => pair.Value
				);
			// The current mine counts as visited at the last save time.
			lastVisits[currentMine] = lastSaveTime;
			return true;
		}

		public Mine GetCurrentMine() => currentMine;

		public Mine GetMineById(int id) => mines.FirstOrDefault(mine => mine.Index == id);

		public List<Mine> GetAllMines() => mines;

		public async Task SwitchMine(int id, Task readyToLoad)
		{
			// Saving stays disabled for the whole switch and is re-enabled only after the new mine
			// has started.
			ChangeSaveBehaviour.Dispatch(SaveBehaviour.DoNotSave, SaveBlockingContext.MineSwitch);
			currentMine.Stop();

			RegisterMineVisitTime(currentMine,DateTime.UtcNow);
			
			if (readyToLoad != null)
				await readyToLoad;
			
			var newMine = mines.First(mine => mine.Index == id);
			await MineViewLoader.LoadMine(newMine);
			// The target mine's data comes from a fresh serialization of the state in memory.
			var saveData = Serialize().Mines.First(saveData => saveData.Index == id);

			currentMine = newMine;
			// The mine is injected again before ApplyProgress re-initializes its zone and
			// conveyor.
			Binder.injector.Inject(currentMine);
			currentMine.ApplyProgress(saveData);

			MineSwitched.Dispatch(currentMine);
			
			currentMine.Start();

			MineSwitchingFinished.Dispatch(currentMine);
			
			ChangeSaveBehaviour.Dispatch(SaveBehaviour.Save, SaveBlockingContext.MineSwitch);
			
			// Requests a save now that the switch is complete.
			ScheduleSave();
		}

		public void RegisterMineVisitTime(Mine mine, DateTime time)
		{
			lastVisits[mine] = time;
		}

		/// <summary>
		/// Returns null for a mine with no recorded visit.
		/// </summary>
		public DateTime? GetMineLastVisitTime(Mine mine)
		{
			if (lastVisits.ContainsKey(mine))
				return lastVisits[mine];
			return null;
		}
	}
}
