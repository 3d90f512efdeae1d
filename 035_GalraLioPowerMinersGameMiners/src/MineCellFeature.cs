/*
 * Game feature for mine cells that counts as unlocked once mine 1's MergedMaximum reaches the
 * configured unlock level, so an unlock level of 5 with a maximum of 5 unlocks it while a maximum
 * of 4 does not. Between Subscribe and Unsubscribe it listens to NewMinerUnlocked and calls the
 * base Check on each dispatch.
 */
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Views;
using Fenradex.Core.Features;
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners {
	public sealed class MineCellFeature : GameFeature {
		[Inject] public MiningConfig Config { get; set; }
		[Inject] public IMinesManager MinesManager { get; set; }
		[Inject] public NewMinerUnlocked NewMinerUnlocked { get; set; }

		protected override bool IsUnlocked =>
			Config.MineCell.UnlockLevel <= MinesManager.GetMineById(1).MergedMaximum;

		public override string Id => "MineCells.Feature";

		public override void Subscribe() {
			NewMinerUnlocked.AddListener(OnMinerUnlocked);
		}

		public override void Unsubscribe() {
			NewMinerUnlocked.RemoveListener(OnMinerUnlocked);
		}

		private void OnMinerUnlocked(Miner miner) {
			Check();
		}
	}
}
