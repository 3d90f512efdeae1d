/*
 * Tutorial step that places a miner of MinerLevel in an empty cell of the current mine and then
 * makes its portrait greet.
 */
using System.Threading.Tasks;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial.Actions
{
    public class SpawnMinerTutorialAction : ScriptableTutorialAction
    {
        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        public IMinerViewProvider MinerViewProvider { get; set; }

        public int MinerLevel { get; set; }

        protected override async Task ExecuteInternal()
        {
            var miner = MinesManager.GetCurrentMine().PlaceMiner(MinerLevel, MinesManager.GetCurrentMine().GetEmptyCell().Id);
            // The view is looked up from the miner that PlaceMiner returns, and the greeting waits
            // 100 ms after placement.
            var minerView = MinerViewProvider.GetView(miner);
            await Task.Delay(100);
            minerView.Portrait.Greet(false);
        }
    }
}
