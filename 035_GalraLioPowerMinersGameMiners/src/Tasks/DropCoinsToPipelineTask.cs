/*
 * Empties the miner's bag, adds the amount it held to the conveyor storage of the current mine,
 * and shows a floating "+amount" popup at the miner view's position, all in one immediate step.
 */
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Components;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;

namespace GalraLio.PowerMiners.Game.Miners.Tasks
{
    public class DropCoinsToPipelineTask : ImmediateMinerTask
    {
        [Inject] public LazyInject<InGamePopupWorker> InGamePopupWorker { get; set; }
        [Inject] public LazyInject<MinersPrefabsProvider> MinersPrefabsProvider { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }

        protected override void PerformAction()
        {
            // ClearBag's return value is the amount moved to storage and shown in the popup.
            Amount bagContents = Miner.ClearBag();
            MinesManager.GetCurrentMine().Conveyor.AddToStorage(bagContents);
            InGamePopupWorker.Value.ShowFloatingPopup<ResourceIncomePopUp>(
                MinersPrefabsProvider.Value.ResourceIncomePopUp, View.transform.position,
                $"+{bagContents}");
        }
    }
}
