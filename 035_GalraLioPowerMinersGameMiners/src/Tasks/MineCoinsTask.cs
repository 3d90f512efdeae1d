/*
 * Mines over a coroutine on the miner's view. It plays the mining animation, then in four equal
 * steps adds a quarter of the per-cycle production to the miner, shows that amount as a floating
 * popup and waits a quarter of the production time. It completes after the last wait, and Abort
 * stops the coroutine and empties the bag.
 */
using System.Collections;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Components;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Tasks
{
    public class MineCoinsTask : MinerTask
    {
        [Inject] public LazyInject<InGamePopupWorker> InGamePopupWorker { get; set; }
        [Inject] public LazyInject<MinersPrefabsProvider> MinersPrefabsProvider { get; set; }
        [Inject] public IGameParameterProvider GameParameterProvider { get; set; }

        private Coroutine routine;

        protected override bool OnStart()
        {
            // StartCoroutine runs the routine up to its first yield at once, so the first quarter
            // is mined before OnStart returns.
            routine = View.StartCoroutine(MineRoutine());
            return base.OnStart();
        }

        private IEnumerator MineRoutine()
        {
            View.Portrait.Mine();
            // Read once per run: with a production time of 8 seconds, each of the four waits lasts
            // 2 seconds.
            double time = GameParameterProvider.GetCurrent<MinersProductionTime>().For(Miner).Calculate();
            const int iterations = 4;
            for (int sec = 0; sec < iterations; sec++)
            {
                Amount amount = GameParameterProvider.GetCurrent<MinerProductionPerCycle>().For(Miner).Calculate() / iterations;
                Miner.Mine(amount);
                InGamePopupWorker.Value.ShowFloatingPopup<ResourceIncomePopUp>(
                    MinersPrefabsProvider.Value.ResourceIncomePopUp, View.transform.position,
                    $"+{amount}");
                yield return new WaitForSeconds((float) time / iterations);
            }

            Complete();
        }

        public override void Abort()
        {
            if (routine != null)
                View.StopCoroutine(routine);
            Miner.ClearBag();
        }
    }
}
