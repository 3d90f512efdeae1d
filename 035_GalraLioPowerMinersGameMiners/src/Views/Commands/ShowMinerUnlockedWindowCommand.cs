/*
 * Opens the popup shown when a miner is unlocked, passing the miner and the prizes for its level
 * and mine index. The command stays alive until that window closes.
 */
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Logic;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using LanvoVel.Shared.Ui;
using strange.extensions.command.impl;


namespace GalraLio.PowerMiners.Game.Miners.Views.Commands
{
    public class ShowMinerUnlockedWindowCommand : Command
    {
        [Inject]
        public IMinerUnlockPrizesProvider PrizesProvider { get; set; }
        [Inject]
        public UiBuilder UiBuilder { get; set; }
        [Inject]
        public Miner Miner { get; set; }
        [Inject]
        public MiningConfig Config { get; set; }

        public override void Execute()
        {
            // Retain stops Strange from releasing the command when Execute returns; the Closed
            // handler below calls Release.
            Retain();
            var window = UiBuilder.CreateWindowWithOptions<MinerMergedWindow>(new MinerMergedOptions()
            {
                Miner = Miner,
                Prizes = PrizesProvider.GetPrizesForUnlock(Miner.Level, Miner.Cell.Mine.Index)
            }, UiRootType.Popup);
            
            window.Closed += Release;
        }
    }
}
