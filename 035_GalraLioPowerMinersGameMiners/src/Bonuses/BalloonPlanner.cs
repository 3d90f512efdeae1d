/*
 * Schedules balloon offers. Once the game has started, it subscribes to the offer, mine and miner
 * signals and to the generator's ReadyToPropose event, then waits a random delay before
 * ProposeBonus generates an offer and dispatches BalloonOfferProposed. Accepting, refusing or
 * ignoring the offer reports back to the generator, clears the proposed flag and plans the next
 * one. The proposed flag and the single scheduledProposition handle are the state these paths
 * share. BalloonShopItem is the purchasable side of an offer, and buying it raises
 * BalloonOfferAccepted, which feeds back into this loop.
 */
using System;
using Fenradex.Game.Flow;
using Fenradex.Localization;
using strange.extensions.signal.impl;
using GalraLio.Core;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Ui;
using GalraLio.PowerMiners.Tutorial.Logic;
using GalraLio.Shared.Core;
using GalraLio.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    public class BalloonPlanner : IBalloonPlanner
    {
        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        public IScheduler Scheduler { get; set; }
        [Inject]
        public ITutorialChecker TutorialChecker { get; set; }
        [Inject]
        public ITutor Tutor { get; set; }

        [Inject]
        public IBalloonOfferGenerator Generator { get; set; }
        [Inject]
        public Configs.MiningConfig Config { get; set; }

        [Inject]
        public BalloonOfferAccepted BalloonOfferAccepted { get; set; }
        [Inject]
        public BalloonOfferRefused BalloonOfferRefused { get; set; }
        [Inject]
        public BalloonOfferProposed BalloonOfferProposed { get; set; }
        [Inject]
        public BalloonOfferIgnored BalloonOfferIgnored { private get; set; }

        [Inject]
        public GameStartedAwaiter GameStarted { get; set; }
        [Inject]
        public MineSwitched MineSwitched { get; set; }
        [Inject]
        public NewMinerUnlocked NewMinerUnlocked { private get; set; }
   
        /// <summary>
        /// Set when ProposeBonus dispatches an offer and cleared when that offer is accepted,
        /// refused or ignored; while it is set, timer firings propose nothing.
        /// </summary>
        private bool isBonusCurrentlyProposed = false;
        /// <summary>
        /// Cancelled before each new schedule, so at most one proposition is waiting.
        /// </summary>
        private ScheduledAction scheduledProposition;

        [PostConstruct]
        public void Start() {
            GameStarted.OnGameStarted(() => {
                BalloonOfferAccepted.AddListener(OnOfferAccepted);
                BalloonOfferRefused.AddListener(OnBonusRefused);
                // Ignoring an offer takes the same path as refusing it, so the generator records
                // it as refused.
                BalloonOfferIgnored.AddListener(OnBonusRefused);
                MineSwitched.AddListener(OnMinesSwitched);
                NewMinerUnlocked.AddListener(OnNewMinerUnlocked);
                Generator.ReadyToPropose += PlanNextOffer;
                
                PlanNextOffer();
            });
        }

        private void OnMinesSwitched(Mine mine) {
            // Cancelled here as well because PlanNextOffer returns early when the new mine's
            // merged maximum is below the start level, and the old timer must be dropped even
            // then.
            scheduledProposition?.Cancel();
            PlanNextOffer();
        }

        private void OnBonusRefused(BalloonOffer offer) {
            Generator.OnOfferRefused(offer);
            isBonusCurrentlyProposed = false;
            PlanNextOffer();
        }

        private void OnNewMinerUnlocked(Miner obj) {
            if (obj.Level == Config.Balloon.MinMinerLevelToStart) {
                //if player unlocks the level he is currently at, the balloon may be one level behind, if not regenerated
                PlanNextOffer(); 
            }
        }

        private void PlanNextOffer() {
            // Nothing is scheduled while the generator is not ready or the current mine is below
            // the start level; ReadyToPropose and the mine and miner handlers call back in later.
            if(!Generator.IsReadyToGenerate || MinesManager.GetCurrentMine().MergedMaximum < Config.Balloon.MinMinerLevelToStart)
                return;

            var b = Config.Balloon;
            // The delay falls between the configured bounds: with a minimum of 60, a maximum of
            // 180 and Random.value 0.5, it is 60 + 0.5 * 120 = 120 seconds.
            var delay = b.PeriodInSecMin + UnityEngine.Random.value * (b.PeriodInSecMax - b.PeriodInSecMin);
            
            scheduledProposition?.Cancel();
            scheduledProposition = Scheduler.ScheduleIn(TimeSpan.FromSeconds(delay), ProposeBonus);
        }

        private void OnOfferAccepted(BalloonOffer offer) {
            Generator.OnOfferAccepted(offer);
            
            isBonusCurrentlyProposed = false;
            offer.Accept();
            
            PlanNextOffer();
        }

        private void ProposeBonus() {
            // During any tutorial the proposition is not dropped but postponed by a fresh random
            // delay.
            if (TutorialChecker.IsAnyTutorialRunning) {
                PlanNextOffer();
                return;
            }
            // Nothing is rescheduled here; the accept, refuse and ignore handlers plan the next
            // offer once the shown one is answered.
            if(isBonusCurrentlyProposed) return;
            
            isBonusCurrentlyProposed = true;
            var balloon = Generator.Generate();
            BalloonOfferProposed.Dispatch(balloon, true);
        }

        public void ForceBalloonProposition(BalloonOffer offer, bool animate) {
            // Bypasses the timer: a passed offer is used as is, a null one is generated, and a
            // fresh delay starts for the next regular offer.
            scheduledProposition?.Cancel();
            var generated = offer ?? Generator.Generate();
            BalloonOfferProposed.Dispatch(generated, animate);
            PlanNextOffer();
        }
    }

    public class BalloonOfferProposed : Signal<BalloonOffer, bool> { }
    public class BalloonOfferAccepted : Signal<BalloonOffer> { }
    public class BalloonOfferRefused : Signal<BalloonOffer> {}

    public sealed class BalloonOfferIgnored : Signal<BalloonOffer> { }

    public class BonusUnlocked : Signal<Bonus> { }

    /// <summary>
    /// Buying only dispatches BalloonOfferAccepted; the planner's OnOfferAccepted then calls
    /// offer.Accept.
    /// </summary>
    public class BalloonShopItem : UncatalogedShopItem {
        
        [Inject]
        public Configs.MiningConfig Config { get; set; }
        [Inject]
        public BalloonOfferAccepted BalloonOfferAccepted { get; set; }
        [Inject]
        public ITutor Tutor { get; set; }

        public BalloonShopItem(BalloonOffer offer) {
            this.offer = offer;
        }
        
        private readonly BalloonOffer offer;

        public override void GiveToPlayer(BuyShopItemInfo info) {
            BalloonOfferAccepted.Dispatch(offer);
        }

        public override string Id => "balloon.bonus";
        public override ItemPrice CurrentPrice {
            get {
                // The price is in gems from config, can also be paid by watching an ad, and is
                // tagged with the offer's placement; it is made free while BalloonTutorial runs.
                var price = new ItemPrice(Config.Balloon.GemsPrice.Of<Gems>()) {
                    AvailableForAd = true,
                    Placement = offer.Placement
                };
                
                if (Tutor.IsTutorialRunning<BalloonTutorial>()) {
                    price.MakeFree();
                }
                return price;
            }
        }
    }
}
