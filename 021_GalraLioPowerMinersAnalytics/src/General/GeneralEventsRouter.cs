/*
 * Reports session starts and gem transactions to analytics. At session start it takes a snapshot
 * of three wallet accounts, town progress and per-mine levels and sends it as one StartSession
 * event. On each account change it keeps only gem transactions and sends GemsReceived or GemsSpent
 * with the absolute amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenradex.Analytics;
using strange.extensions.signal.impl;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Towns.Logic;
using LanvoVel.FrameClient.Shared.Utils.Session;

namespace GalraLio.PowerMiners.Analytics.General
{
    internal sealed class GeneralEventsRouter : BaseAnalyticEventsRouter
    {
        #region Injects

        [Inject]
        public SessionStarted SessionStarted { private get; set; }
        
        [Inject]
        public ITownsManager TownsManager { private get; set; }
        
        [Inject]
        public AccountValueChanged AccountValueChanged { private get; set; }
        #endregion

        protected override void Subscribe()
        { 
            SessionStarted.AddListener(OnSessionStarted);
            AccountValueChanged.AddListener(OnAccountValueChanged);
        }

        protected override void Unsubscribe()
        {
            SessionStarted?.RemoveListener(OnSessionStarted);
            AccountValueChanged?.RemoveListener(OnAccountValueChanged);
        }

        private void OnSessionStarted(SessionDate date)
        {
            // Total earned is worked out as current balance plus amount spent: holding 120 gems
            // after spending 80 is reported as 200 earned. The same rule applies to bucks and idle
            // coins.
            var gemsAccount = Wallet.GetAccount(CurrencyType.Gems);
            var bucksAccount = Wallet.GetAccount(CurrencyType.Gold);
            var idleAccount = Wallet.GetAccount(CurrencyType.IdleCoins);
            // Stars are summed over unlocked towns only, and maxTownLvl is the Index of the last
            // unlocked town in list order.
            var towns = TownsManager.AllTowns;
            // The mine fields take the highest level or cell count across all mines, not just the
            // current one.
            var mines = MinesManager.GetAllMines();
            
            Analytics.TrackGameEvent("StartSession", new Dictionary<string, object>(GetBaseEvents())
            {
                ["gems"] = (double)gemsAccount.Amount,
                ["totalGemsEarned"] = (double)(gemsAccount.Amount + gemsAccount.Spent),
                ["bucks"] = (double)bucksAccount.Amount,
                ["totalBucksEarned"] = (double)(bucksAccount.Amount + bucksAccount.Spent),
                ["idleCoins"] = (double)idleAccount.Amount,
                ["totalIdleCoinsEarned"] = (double)(idleAccount.Amount + idleAccount.Spent),
                ["townStarsTotal"] = towns.Where(t => t.Unlocked).Sum(t => t.Stars),
                ["maxTownLvl"] = towns.FindLast(t => t.Unlocked).Index,
                ["maxMineLvl"] = mines.Max(t => t.MiningZone.Level),
                ["maxConveyorLvl"] = mines.Max(t => t.Conveyor.Level),
                ["maxCellsUnlocked"] = mines.Max(t => t.PurchasedCells.Count)
            });
        }

        private void OnAccountValueChanged(AccountChangedArgs args)
        {
            // Changes flagged as initialization are ignored, as are changes to any currency other
            // than gems.
            if (args == null || args.IsInitialization)
                return;
            
            if (args.Type != CurrencyType.Gems)
                return;
            
            // A missing TransactionInfo, or any type other than Received and Spend, falls through
            // the switch and sends nothing.
            switch (args.TransactionInfo?.Type)
            {
                case TransactionType.Received:
                    // The delta is converted to double, truncated to long and made positive, so
                    // deltas of -25 and 25 both report 25. A missing Info becomes an empty
                    // sourceId.
                    Analytics.TrackGameEvent("GemsReceived", new Dictionary<string, object>(GetBaseEvents())
                    {
                        ["sourceId"] = args.TransactionInfo?.Info ?? string.Empty,
                        ["gemsAmount"] = Math.Abs((long)(double)args.Delta)
                    });
                    break;
                
                case TransactionType.Spend:
                    // Spends use the same absolute amount, with the transaction info sent as
                    // itemId instead of sourceId.
                    Analytics.TrackGameEvent("GemsSpent", new Dictionary<string, object>(GetBaseEvents())
                    {
                        ["itemId"] = args.TransactionInfo?.Info ?? string.Empty,
                        ["gemsAmount"] = Math.Abs((long)(double)args.Delta)
                    });
                    break;
            }
        }
    }
}
