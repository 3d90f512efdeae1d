/*
 * Models one mine: a row of purchasable cells that hold miners or crates, plus the mine's mining
 * zone and conveyor. Prepare builds the default cells, ApplyProgress then lays saved state over
 * them, and Start subscribes to signals, injects and announces each cell's contents and offers the
 * next cell for sale. Stop unsubscribes and halts production, so each Start should be paired with
 * a Stop. Crates that find no free purchased cell can wait in a queue and are dropped one at a
 * time as cells empty. Serialize writes the same fields that ApplyProgress reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Utils.Amounts;
using UnityWeld.Binding;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Resource;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using strange.extensions.injector.api;

namespace GalraLio.PowerMiners.Game.Miners
{
	public class Mine
	{
		private List<MineCell> cells = null;
		/// <summary>
		/// First-in, first-out list of crate drops that found no empty cell. Only DropCrate with
		/// addToQueue adds to it, and each CellBecomeEmpty removes the oldest entry.
		/// </summary>
		private readonly List<(Miner, CrateType type, CrateOrigin origin)> cratesQueue = new List<(Miner, CrateType type, CrateOrigin origin)>();

		[Inject]
		public IShop Shop { get; set; }
		[Inject]
		public IInjectionBinder Binder { get; set; }
		[Inject]
		public ICellChooser CellChooser { get; set; }
		
		[Inject]
		public CellPurchased CellPurchased { get; set; }
		[Inject]
		public CellAvailableToPurchase CellAvailableToPurchase { get; set; }
		[Inject]
		public CrateDropped CrateDropped { get; set; }
		[Inject]
		public TryOpenCrate TryOpenCrate { get; set; }
		[Inject]
		public CellBecomeEmpty CellBecomeEmpty { get; set; }
		[Inject]
		public MinerSpawned MinerSpawned { get; set; }
		[Inject]
		public MinerRecycled MinerRecycled { get; set; }
		[Inject]
		public MinersMerging MinersMerging { get; set; }
		[Inject]
		public MinersMerged MinersMerged { get; set; }
		[Inject]
		public NewMinerUnlocked NewMinerUnlocked { get; set; }

		[Inject]
		public Production.MiningZone MiningZone { get; set; }
		[Inject]
		public Production.MineConveyor Conveyor { get; set; }
		[Inject]
		public MiningConfig MiningConfig { get; set; }

		/// <summary>
		/// Highest miner level reached by merging in this mine. It starts at 1 and only rises, in
		/// OnMinersMerged.
		/// </summary>
		public int MergedMaximum { get; private set; }
		public int LastBoughtMiner { get; private set; }
		public MineResource Resource { get; private set; }
		/// <summary>
		/// Looked up from MiningConfig on every access rather than stored.
		/// </summary>
		public MineConfig Config => MiningConfig.GetMineConfig(this);

		public int Index { get; private set; }

		public bool IsFirst() => Index == 1;

		public MineCell GetNextAvailableToPurchaseCell =>
			cells.FirstOrDefault(cell => !cell.Purchased);
		
		public List<Miner> Miners =>
			cells.Select(cell => cell.Miner)
				.Where(miner => miner != null)
				.ToList();

		public List<MineCell> PurchasedCells =>
			cells.Where(cell => cell.Purchased)
				.ToList();

		/// <summary>
		/// Cell ids run from 1 to the number of tile prices, and the first DefaultAmount cells are
		/// purchased. With 18 prices and DefaultAmount 3, cells 1–3 are purchased and cells 4–18
		/// are unavailable. The zone and the conveyor both start at level 1.
		/// </summary>
		public void Prepare(MineConfig mineConfig)
		{
			Index = mineConfig.Index;
			Resource = new MineResource(Index);
			
			var amount = mineConfig.Tiles.Prices.Length;
			var defaultCells = mineConfig.Tiles.DefaultAmount;
			
			cells = Enumerable
				.Range(1, amount)
				.Select(i => new MineCell(this, i, i <= defaultCells ? MineCellStateType.Purchased : MineCellStateType.Unavailable))
				.ToList();

			MergedMaximum = 1;
			LastBoughtMiner = 1;
			
			MiningZone.Init(this, 1);
			Conveyor.Init(this, 1);
			
			Conveyor.AddToStorage(1);
		}

		/// <summary>
		/// Expects Prepare to have built the cells already. Saved cells whose id matches no cell
		/// are skipped.
		/// </summary>
		public void ApplyProgress(MineSaveData saveData)
		{
			foreach (var cellData in saveData.Cells)
			{
				var cell = cells.FirstOrDefault(c => c.Id == cellData.Id);
				cell?.ApplyProgress(cellData);
			}

			MergedMaximum = saveData.MergedMaximum;
			LastBoughtMiner = saveData.LastBought;

			MiningZone.Init(this, saveData.MineLevel);
			Conveyor.Init(this, saveData.ConveyorLevel);
			Conveyor.AddToStorage(saveData.LeftInConveyor);
			// Runs after both Init calls, once the saved levels have been applied.
			MiningZone.UpdateCapacity();
		}

		public void Start()
		{
			CellPurchased.AddListener(CheckNextCellToPurchase);
			TryOpenCrate.AddListener(OnCrateOpenRequested);
			MinersMerging.AddListener(OnMinersMerged);
			CellBecomeEmpty.AddListener(OnCellBecomeEmpty);

			Conveyor.StartProduction();
			
			foreach (var cell in cells)
			{
				// Each cell is injected before its Start so that its dependencies are set.
				Binder.injector.Inject(cell);
				
				cell.Start();
				
				var miner = cell.Miner;
				if (miner != null)
				{
					Binder.injector.Inject(miner);
					
					MinerSpawned.Dispatch(new MinerSpawnedArgs {Miner = miner});

					// Miners saved as working are sent back to work without animation.
					if (miner.IsWorking)
					{
						TrySendToWork(miner, Animated.Disabled);
					}
				}
				else if (cell.Crate != null)
				{
					// The crate's miner is injected here because it is not yet placed in a cell.
					Binder.injector.Inject(cell.Crate.Miner);
					
					CrateDropped.Dispatch(new CrateDroppedArgs
					{
						Crate = cell.Crate,
						Origin = CrateOrigin.Loading
					});
				}
			}

			// Offers the next purchasable cell once every cell has been announced.
			CheckNextCellToPurchase();
		}

		public void Stop()
		{
			Conveyor.StopProduction();
			
			CellPurchased.RemoveListener(CheckNextCellToPurchase);
			TryOpenCrate.RemoveListener(OnCrateOpenRequested);
			MinersMerging.RemoveListener(OnMinersMerged);
			CellBecomeEmpty.RemoveListener(OnCellBecomeEmpty);
			
			foreach (var miner in Miners)
				miner.Stop();
		}
		
		/// <summary>
		/// Which cell emptied does not matter, because DropCrate picks a free cell again through
		/// GetEmptyCell.
		/// </summary>
		private void OnCellBecomeEmpty(MineCell cell)
		{
			if (!cratesQueue.Any())
				return;

			var (miner, crateType, origin) = cratesQueue[0];
			cratesQueue.RemoveAt(0);
			DropCrate(miner, crateType, origin);
		}

		private void OnMinersMerged(Miner merged, Miner removed)
		{
			// NewMinerUnlocked fires before MinersMerged, and only when the merged level beats the
			// record. With MergedMaximum 3, a merge that produces level 4 raises the record to 4
			// and reports a new level.
			var newLevelAchieved = false;			
			if (merged.Level > MergedMaximum)
			{
				MergedMaximum = merged.Level;
				NewMinerUnlocked.Dispatch(merged);
				newLevelAchieved = true;
			}

			MinersMerged.Dispatch(merged, removed, newLevelAchieved);
		}

		private void OnCrateOpenRequested(Crate crate, bool manually)
		{
			// Crates that do not lie in one of this mine's cells are ignored.
			var crateCell = cells.FirstOrDefault(mineCell => mineCell.Crate == crate);
			if (crateCell is null)
				return;

			var miner = crate.Miner;
			miner.Place(crate.Cell);
			
			MinerSpawned.Dispatch(new MinerSpawnedArgs
			{
				Miner = miner,
				Crate = crate,
				CrateOpenedManually = manually
			});
		}

		/// <summary>
		/// Throws if no cell has this id or if the cell is occupied. The miner is injected only
		/// after that check.
		/// </summary>
		public Miner PlaceMiner(int level, int cellId)
		{
			var miner = new Miner(level);			
			var cell = cells.FirstOrDefault(mineCell => mineCell.Id == cellId);
			if (cell is null || !cell.IsEmpty)
				throw new Exception($"Cell {cellId} not found or busy");
			
			Binder.injector.Inject(miner);
			miner.Place(cell);
			MinerSpawned.Dispatch(new MinerSpawnedArgs {Miner = miner});
			return miner;
		}

		/// <summary>
		/// Registers in the shop only the first unpurchased cell whose predecessor is purchased.
		/// With cells 1–3 purchased, cell 4 is offered and the loop stops. The parameter is unused
		/// and lets the method serve as a CellPurchased listener.
		/// </summary>
		private void CheckNextCellToPurchase(MineCell dummy = null)
		{
			for (var i = 0; i < cells.Count; i++)
			{
				var cell = cells[i];
				if (cell.Purchased)
					continue;
				
				if (cells[i-1].Purchased)
				{
					Shop.RegisterItem(new CellShopItem(cell),1);
					CellAvailableToPurchase.Dispatch(cell);
					break;
				}
			}
		}

		/// <summary>
		/// When no empty purchased cell exists, the drop is queued if addToQueue is true; otherwise
		/// it is discarded without a signal.
		/// </summary>
		public void DropCrate(Miner miner, CrateType type, CrateOrigin origin, bool addToQueue = false)
		{
			var cell = GetEmptyCell();
			if (cell is null)
			{
				if (addToQueue)
					cratesQueue.Add((miner, type, origin));
				return;
			}
			
			Binder.injector.Inject(miner);
			var crate = new Crate(miner, cell, type);
			cell.PlaceCrate(crate);
			
			CrateDropped.Dispatch(new CrateDroppedArgs
			{
				Crate = crate,
				Origin = origin
			});
		}

		public MineCell GetEmptyCell()
		{
			var emptyCells = cells.Where(cell => cell.Purchased && cell.IsEmpty).ToList();
			// Returns null when no cell is free; otherwise CellChooser picks one of the purchased
			// empty cells.
			return !emptyCells.Any() ? null : CellChooser.ChooseFrom(emptyCells);
		}

		public MineSaveData Serialize()
		{
			return new MineSaveData()
			{
				Index = Index,
				Cells = cells.Select(cell => cell.Serialize()).ToList(),
				MergedMaximum = MergedMaximum,
				LastBought = this.LastBoughtMiner,
				ConveyorLevel = this.Conveyor.Level,
				MineLevel = this.MiningZone.Level,
				LeftInConveyor = this.Conveyor.Storage,
			};
		}

		/// <summary>
		/// Delegates entirely to the mining zone, which decides whether to accept the miner.
		/// </summary>
		public bool TrySendToWork(Miner miner, Animated animated)
		{
			return MiningZone.TrySendToWork(miner, animated);
		}

		public void ReturnMiner(Miner miner)
		{
			MiningZone.ReturnFromWork(miner);
		}

		public void UpdateLastBoughtMiner(Miner miner)
		{
			LastBoughtMiner = miner.Level;
		}

		public bool HasEmptyCells()
		{
			return cells.Any(cell =>
				cell.Purchased
				&& cell.Miner == null 
				&& cell.Crate == null);
		}

		/// <summary>
		/// Requires the miner to be in a cell.
		/// </summary>
		public void Recycle(Miner miner)
		{
			miner.Cell.RemoveMiner();
			
			MinerRecycled.Dispatch(miner);
		}

		/// <summary>
		/// The tap yield goes into conveyor storage and is also returned to the caller.
		/// </summary>
		public Amount Tap()
		{
			var amount = MiningZone.Tap();
			Conveyor.AddToStorage(amount);
			return amount;
		}

		/// <summary>
		/// A placed miner is recycled and replaced by a gold crate holding a new miner of the
		/// target level, and the crate is queued if no cell is free. A miner with no cell is simply
		/// given the new level.
		/// </summary>
		public void UpgradeMiner(Miner miner, int level)
		{
			if (miner.Cell != null)
			{
				Recycle(miner);
				DropCrate(new Miner(level), CrateType.Gold, CrateOrigin.MinerUpgrade, true);
			}
			else
			{
				miner.UpgradeTo(level);
			}
		}
	}
}
