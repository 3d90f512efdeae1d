/*
 * Drops free present crates into the current mine: a catch-up batch for time spent away, then one
 * crate per random interval. Game start, game reload and a finished mine switch each cancel the
 * pending timer, give the catch-up batch and try to restart the timer; a miner unlock only tries
 * to restart it. The action field is both the timer handle and the running flag. Each firing
 * clears it and plans the next crate, so the chain continues until no config entry fits the mine.
 */
using System;
using System.Linq;
using Fenradex.Advertising;
using Fenradex.Core.Time;
using Fenradex.Game.Flow;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.Shared.Core;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses 
{
    public class FreeBoxPlanner {
        [Inject]
        public IScheduler Scheduler { get; set; }
        [Inject]
        public IMinesManager MinesManager { get; set; }
        [Inject]
        public IMineVisitTimeChecker MineVisitTimeChecker { get; set; }
        [Inject]
        public IDateTime DateTime { get; set; }
        [Inject]
        public MiningConfig Config { get; set; }
        [Inject]
        public MineSwitchingFinished MineSwitchingFinished { get; set; }
        [Inject]
        public GameIsReloading GameIsReloading { get; set; }
        [Inject]
        public NewMinerUnlocked NewMinerUnlocked { get; set; }
        [Inject]
        public GameStartedAwaiter GameStarted { get; set; }
        [Inject]
        public MinerReceived MinerReceived { private get; set; }
        [Inject]
        public IAdvertiser Advertiser { get; set; }

        private ScheduledAction action;

        private bool IsGivingFreeBoxes => action != null;

        [PostConstruct]
        public void Start() {
            GameStarted.OnGameStarted(OnGameStarted);
            MineSwitchingFinished.AddListener(OnMineSwitched);
            NewMinerUnlocked.AddListener(OnMinerUnlocked);
            GameIsReloading.AddListener(OnGameStarted);
        }

        private void OnGameStarted() {
            action?.Cancel();
            action = null;

            GiveOfflineBoxes(MinesManager.GetCurrentMine());
            TryStartGivingFreeBoxes();
        }

        private void OnMineSwitched(Mine mine) {
            action?.Cancel();
            action = null;

            GiveOfflineBoxes(MinesManager.GetCurrentMine());
            TryStartGivingFreeBoxes();
        }

        private void GiveOfflineBoxes(Mine mine) {
            var lastVisit = MineVisitTimeChecker.GetMineLastVisitTime(mine);
            // A mine with no recorded visit gets no catch-up crates.
            if(lastVisit == null) return;
            
            var offlineTime = (DateTime.UtcNow - lastVisit.Value);

            // The loop rounds fractional counts up: 3600 seconds away with a 600-second period
            // gives 6 crates, and 3900 seconds gives 6.5 and so 7; a full mine stops the loop
            // early.
            var boxesToGiveOffline = offlineTime.TotalSeconds / Config.FreeBoxes.OfflineDropPeriodSec;
            var box = GetCurrentBox();
            if(box == null) return;
            
            for (int i = 0; i < boxesToGiveOffline; i++) {
                if (!mine.HasEmptyCells()) break;
                
                mine.DropCrate(new Miner(box.MinerLevel), CrateType.Present, CrateOrigin.Loading);
                MinerReceived.Dispatch(box.MinerLevel, "free", null);
            }
        }

        private void OnMinerUnlocked(Miner obj) {
            TryStartGivingFreeBoxes();
        }

        private void TryStartGivingFreeBoxes() {
            if(IsGivingFreeBoxes) return;

            // Only the first config entry's level gates the start; an empty list never starts the
            // timer.
            var lvl = Config.FreeBoxes.FreeBoxes.FirstOrDefault();
            if(lvl == null) return;
            
            if (MinesManager.GetCurrentMine().MergedMaximum >= lvl.Level) {
                PlanNextFreeBox();
            }
        }

        private void PlanNextFreeBox() {
            var box = GetCurrentBox();
            if(box == null) return;
            
            var delay = TimeSpan.FromSeconds(new Vector2(box.SecMin, box.SecMax).FromRange());
            // The box entry is fixed when the crate is scheduled, so a level reached in the
            // meantime takes effect from the next plan.
            action = Scheduler.ScheduleIn(delay, () => TryGiveFreeBox(box.MinerLevel));
        }

        private FreeBoxConfig GetCurrentBox() {
            var list = Config.FreeBoxes.FreeBoxes;
            var maxLevel = MinesManager.GetCurrentMine().MergedMaximum;

            // Walks from the end and returns the last entry whose Level fits: with levels 2, 5 and
            // 9 and a merged maximum of 6, it picks the entry for 5.
            for (var i = list.Count - 1; i >= 0; i--) {
                var current = list[i];
                if (current.Level <= maxLevel) return current;
            }

            return null;
        }

        private void TryGiveFreeBox(int level) {
            // Cleared first; if no entry matches, PlanNextFreeBox leaves it null, so a later
            // unlock or switch can restart the chain. A full mine skips this crate but still plans
            // the next one.
            action = null;
            var mine = MinesManager.GetCurrentMine();
            if(mine.HasEmptyCells()) {
                mine.DropCrate(new Miner(level), CrateType.Present, CrateOrigin.FreeBox);
                MinerReceived.Dispatch(level, "free", null);
            }

            PlanNextFreeBox();
        }
    }
}
