/*
 * Represents one miner: its level, its cell, whether it is working, and a bag of mined coins. The
 * placement methods keep the miner's Cell and the cell's contents in step, and they announce
 * moves, swaps and merges through injected signals. Work is driven by a task queue that
 * StartToWork sets up on first use. Serialize keeps only the level and the working flag.
 */
using DG.Tweening;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Tasks;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Utils.Amounts;
using UnityEngine;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Views;

namespace GalraLio.PowerMiners.Game.Miners
{
	public class Miner
	{
		/// <summary>
		/// Collects amounts from Mine until ClearBag hands them over and resets the bag to zero.
		/// </summary>
		private Amount coinsBag;

		[Inject]
		public MinerMovedToCell MinerMovedToCell { get; set; }
		[Inject]
		public MinersSwapped MinersSwapped { get; set; }
		[Inject]
		public MinersMerging MinersMerging { get; set; }
		[Inject]
		public MinerReceived MinerReceived { private get; set; }
		[Inject] 
		public IGameParameterProvider GameParameterProvider { get; set; }
		[Inject]
		public MinerTasksQueue TasksQueue { get; set; }
		[Inject]
		public MiningConfig Config { get; set; }

		public MineCell Cell { get; private set; }
		public int Level { get; private set; }
		/// <summary>
		/// Reads Cell.Mine, so the miner must be placed in a cell.
		/// </summary>
		public bool IsMaximumLevel => Level == Config.MinerMaxLevel(Cell.Mine.Index);
		
		public bool IsWorking { get; private set; }

		public double CurrentProductionPerSecond() => GameParameterProvider
			.GetCurrent<MinerProductionPerSecond>()
			.For(this).Calculate();

		public void Mine(Amount amount)
		{
			coinsBag += amount;
		}
		
		public Amount ClearBag()
		{
			var coins = coinsBag;
			coinsBag = 0;
			return coins;
		}
		
		public Miner(MinerSaveData data)
		{
			Level = data.Level;
			IsWorking = data.IsWorking;
		}

		public Miner(int level)
		{
			Level = level;
		}

		public void Place(MineCell cell)
		{
			Cell = cell;
			cell.PlaceMiner(this);
		}

		/// <summary>
		/// Places the miner in the new cell before clearing the old one. The signal carries the old
		/// cell.
		/// </summary>
		public void MoveToCell(MineCell cell)
		{
			var oldCell = Cell;
			Place(cell);
			oldCell.RemoveMiner();
			
			MinerMovedToCell.Dispatch(this, oldCell);
		}

		public void SwapWith(Miner swapped)
		{
			// Both cells are captured before either Place call changes Cell.
			var old = swapped.Cell;
			var oldCell = Cell;
			
			Place(old);
			swapped.Place(oldCell);
			
			MinersSwapped.Dispatch(this, swapped);
		}

		public void StartToWork(Animated animated)
		{
			IsWorking = true;
			if (!TasksQueue.IsInitialized)
				TasksQueue.Initialize(this);
			
			TasksQueue.AddTasksAndStartNext(new MinerTask[]
			{
				new PrepareWorkRoutineTask(TasksQueue, animated)
			});
		}

		/// <summary>
		/// Halts task processing but keeps IsWorking, so a saved miner still resumes work.
		/// StopWorking, by contrast, clears the flag and resets the queue.
		/// </summary>
		public void Stop()
		{
			TasksQueue.StopProcessing();
		}

		public void StopWorking()
		{
			IsWorking = false;
			TasksQueue.Reset();
		}

		public override string ToString()
		{
			return $"{GetHashCode()}";
		}

		/// <summary>
		/// A merge needs equal levels and this miner below its maximum. Two level-2 miners leave
		/// this one at level 3 and remove the other from its cell.
		/// </summary>
		public bool TryMergeWith(Miner miner)
		{
			if (IsMaximumLevel)
				return false;
			
			if (Level != miner.Level)
				return false;

			Level++;

			miner.Cell.RemoveMiner();
			
			MinersMerging.Dispatch(this, miner);
			MinerReceived.Dispatch(Level, "merge", null);
			
			return true;
		}

		public MinerSaveData Serialize()
		{
			return new MinerSaveData
			{
				Level = Level,
				IsWorking = IsWorking
			};
		}

		public bool CanBeMergedWith(Miner otherMiner) => otherMiner.Level == Level && !IsMaximumLevel;

		public void UpgradeTo(int level)
		{
			Level = level;
		}
	}
}
