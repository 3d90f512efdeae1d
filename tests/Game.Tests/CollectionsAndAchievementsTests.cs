/*
 * Plays the miner collection and the achievements end to end through GameSession: each test starts
 * the game on a data folder of its own, drives it with host clicks, signals and view models, and
 * checks the collection, wallet and achievement models. Two tests restart on the same folder to
 * check what the save keeps. One edits the save between sessions to raise the mine's merged
 * maximum. The other reopens with freshServer false, so the local server is not reset between the
 * runs. After each action whose effect needs the game loop, frames are run through EngineLoop or
 * session.RunUntil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenradex.Achievements;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Collections;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Miners.Collections.Views;
using GalraLio.PowerMiners.Game.Achievements.Views;
using GalraLio.Shared.Ui.Components;
using Host;
using LanvoVel.Shared.Ui;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class CollectionsAndAchievementsTests
    {
        /// <summary>
        /// Merging up to level 2 opens the current mine's level-2 miner in the collection and marks
        /// it new, and viewing its set window clears that mark.
        /// </summary>
        [Fact]
        public void Collections()
        {
            using (var session = new GameSession())
            {
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                var collection = session.Get<IMinersCollection>();
                var newId = collection.GetMinerId(mine.Index, 2);
                // In a fresh game this miner is not yet opened, so the later IsOpened check shows
                // that the merge opened it.
                Assert.False(collection.GetSetByMinerId(newId).Items.Single(item => item.Id == newId).IsOpened);

                // The player merges two miners into a new one and sees it appear in its window.
                var appeared = false;
                // The listener is added before the merge so the signal cannot be missed, and
                // AddOnce drops it after its first dispatch.
                session.Get<MergedMinerAppeared>().AddOnce(() => appeared = true);
                Player.MergeUpTo(session, 2);
                Assert.True(session.RunUntil(() => appeared, 300), "the merged miner did not appear");
                Assert.True(GameHost.Click("MinerMergedWindow.Close"));
                // Waits for the merged window to go, so the window checks below don't see it; the
                // result is not asserted.
                session.RunUntil(() => Object.FindObjectOfType<MinerMergedWindow>() == null, 60);

                Assert.Equal(2, mine.MergedMaximum);
                Assert.Contains(newId, collection.GetNewMiners());
                var item = collection.GetSetByMinerId(newId).Items.Single(it => it.Id == newId);
                Assert.True(item.IsOpened);
                Assert.True(item.IsNew);

                // The player opens the set in the collection window: its miners are no longer new.
                var window = session.Get<UiBuilder>().CreateWindowWithOptions<CollectionSetWindow>(
                    new CollectionSetWindowOptions { Set = collection.GetSetByMinerId(newId).Id });
                // One frame lets the window build its items before they are read.
                EngineLoop.RunFrame();
                Assert.Contains(window.Items.OfType<MinerSetItemViewModel>(), vm => vm.Id == newId && !vm.Closed);
                // The miner was in the new list before the window opened, so opening the set
                // window is what removed it.
                Assert.DoesNotContain(newId, collection.GetNewMiners());
                // Any exception logged from a type in a Collections namespace fails the test, even
                // when all the asserts passed.
                Assert.DoesNotContain(EngineLoop.Exceptions, e => e.ToString().Contains(".Collections."));
            }
        }

        [Fact]
        public void CollectionSetPrizeIsPaidOnceAndOnlyForACompletedSet()
        {
            // These values are taken in the first session so they outlive it, for the save edit
            // and for the second session.
            string dataDir;
            int maxLevel;
            using (var session = new GameSession())
            {
                dataDir = session.DataDir;
                var collection = session.Get<IMinersCollection>();
                var wallet = session.Get<IWallet>();
                maxLevel = session.Get<MiningConfig>().MinerMaxLevel(1);
                double gems = wallet.GetAmountOf(CurrencyType.Gems);
                Assert.False(collection.GetSet("set_diggers").Completed);
                // An incomplete set and an unknown id both give false, and the gem check below
                // shows nothing was paid.
                Assert.False(collection.TryCompleteSet("set_diggers"));
                Assert.False(collection.TryCompleteSet("no_such_set"));
                Assert.Equal(gems, (double) wallet.GetAmountOf(CurrencyType.Gems));
                // DateTime.MinValue accepts any save file, so this only waits for the first save
                // to exist before the file is edited.
                Assert.True(session.WaitForSave(DateTime.MinValue), "no first save");
            }

            // A returning player who has merged up to the mine's top miner.
            GameSession.EditSave(dataDir, save => save["components"]["Mines"]["Mines"][0]["MergedMaximum"] = maxLevel);

            // Reopened on the edited folder; freshServer keeps its default of true here.
            using (var session = new GameSession(dataDir))
            {
                var collection = session.Get<IMinersCollection>();
                var wallet = session.Get<IWallet>();
                // Each level of the mine shows its own miner of the collection.
                var ids = Enumerable.Range(1, maxLevel).Select(level => collection.GetMinerId(1, level)).ToList();
                // A distinct count equal to maxLevel shows that no two levels share a miner id.
                Assert.Equal(maxLevel, ids.Distinct().Count());
                // With MergedMaximum at the top level, every set is ready to claim, not only
                // set_diggers.
                Assert.All(collection.GetAllSets(), set => Assert.True(set.ReadyToClaim, set.Id + " is not complete"));

                // The player claims the prize in the set's window.
                double gems = wallet.GetAmountOf(CurrencyType.Gems);
                var window = session.Get<UiBuilder>().CreateWindowWithOptions<CollectionSetWindow>(
                    new CollectionSetWindowOptions { Set = "set_diggers" });
                EngineLoop.RunFrame();
                // Claims through the window's single set item view model.
                window.Items.OfType<SetItemViewModel>().Single().Claim();
                Assert.Equal(gems + 50, (double) wallet.GetAmountOf(CurrencyType.Gems));
                Assert.False(window.Items.OfType<SetItemViewModel>().Single().ReadyToClaim);
                Assert.True(collection.GetSet("set_diggers").PrizeClaimed);
                // After the claim, a second completion gives false and the gems stay at +50, so
                // the prize is paid once.
                Assert.False(collection.TryCompleteSet("set_diggers"));
                Assert.Equal(gems + 50, (double) wallet.GetAmountOf(CurrencyType.Gems));

                // The player pages on to the next set and claims its prize there: the window stays on that set.
                double gold = wallet.GetAmountOf(CurrencyType.Gold);
                // OpenNext moves the window to set_haulers, checked by its title matching that
                // set's name.
                window.OpenNext();
                var haulers = collection.GetSet("set_haulers").Name;
                Assert.Equal(haulers, window.Title);
                window.Items.OfType<SetItemViewModel>().Single().Claim();
                Assert.Equal(gold + 500, (double) wallet.GetAmountOf(CurrencyType.Gold));
                Assert.True(collection.GetSet("set_haulers").PrizeClaimed);
                // The title is unchanged after the claim, so the window did not move to another
                // set.
                Assert.Equal(haulers, window.Title);
                Assert.False(window.Items.OfType<SetItemViewModel>().Single().ReadyToClaim);
            }
        }

        [Fact]
        public void Achievements()
        {
            using (var session = new GameSession())
            {
                var wallet = session.Get<IWallet>();
                var item = session.Get<IAchievements>().Items.Single(a => a.Id == "tap_conveyor");
                var completed = new List<string>();
                var claimed = new List<AchievementClaimedEventData>();
                session.Get<AchievementCompleted>().AddListener(e => completed.Add(e.Id));
                session.Get<AchievementClaimed>().AddListener(claimed.Add);
                Assert.True(item.Unlocked);
                // Before any claim, the first level needs 100 taps.
                Assert.Equal(100, item.ActionsForCurrentLevel);

                // 99 taps leave the achievement one short of completion.
                for (var i = 0; i < 99; i++) Assert.True(GameHost.Click("ConveyorView.Tap"));
                Assert.Equal(99, item.CurrentActions);
                Assert.False(item.ReadyToClaim);
                Assert.Empty(completed);
                // The 100th tap completes it, and AchievementCompleted fires exactly once.
                Assert.True(GameHost.Click("ConveyorView.Tap"));
                Assert.Equal(new[] { "tap_conveyor" }, completed);
                Assert.True(item.ReadyToClaim);
                // The side menu button's badge counts it.
                var badge = Object.FindObjectOfType<AchievementsIndicator>().GetComponent<NotificationIcon>();
                Assert.Equal(1, badge.Total);

                // The achievements window's claim button.
                double gems = wallet.GetAmountOf(CurrencyType.Gems);
                // Claims by dispatching AchievementClaiming with the item's event data.
                session.Get<AchievementClaiming>().Dispatch(item.ToEventData());
                Assert.Equal(gems + 5, (double) wallet.GetAmountOf(CurrencyType.Gems));
                Assert.Equal(1, item.CurrentLevel);
                Assert.Equal(5, Assert.Single(claimed).GemsReceived);
                Assert.False(item.ReadyToClaim);
                // After the claim the level is 1, and the next level needs 1000 actions; the badge
                // drops back to 0.
                Assert.Equal(1000, item.ActionsForCurrentLevel);
                Assert.Equal(0, badge.Total);
            }
        }

        [Fact]
        public void AchievementClaimPaysOnlyAFinishedLevelAndProgressSurvivesARestart()
        {
            // Starts past the initial tutorial, which blocks saving while it runs, so the progress
            // can be saved.
            var dataDir = GameSession.PastInitialTutorial();
            using (var session = new GameSession(dataDir))
            {
                var items = session.Get<IAchievements>().Items;
                var claiming = session.Get<AchievementClaiming>();
                var claimed = 0;
                session.Get<AchievementClaimed>().AddListener(e => claimed++);

                var tapMine = items.Single(a => a.Id == "tap_mine");
                // tap_mine has no finished level, and the second id matches no achievement, so
                // neither claim raises tap_mine's level.
                claiming.Dispatch(tapMine.ToEventData());
                claiming.Dispatch(new AchievementEventData { Id = "no_such_achievement" });
                Assert.Equal(0, tapMine.CurrentLevel);

                var tapConveyor = items.Single(a => a.Id == "tap_conveyor");
                for (var i = 0; i < 102; i++) GameHost.Click("ConveyorView.Tap");
                // 102 taps read as 100: progress stops at the unclaimed level's target.
                Assert.Equal(100, tapConveyor.CurrentActions);
                claiming.Dispatch(tapConveyor.ToEventData());
                claiming.Dispatch(tapConveyor.ToEventData());
                // The second dispatch right after the first pays nothing, so a finished level is
                // claimed once.
                Assert.Equal(1, claimed);
                // The next level starts from the claimed level's taps.
                Assert.Equal(100, tapConveyor.CurrentActions);

                // The time is taken before the tap, so only a save written after it satisfies the
                // wait.
                var tappedAt = DateTime.UtcNow;
                GameHost.Click("ConveyorView.Tap");
                Assert.True(session.WaitForSave(tappedAt), "the progress was not saved");
            }

            // freshServer false reopens the same folder without resetting the local server.
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var tapConveyor = session.Get<IAchievements>().Items.Single(a => a.Id == "tap_conveyor");
                Assert.Equal(1, tapConveyor.CurrentLevel);
                // 101 is the 100 carried into level 1 plus the tap saved before the restart; one
                // more tap gives 102.
                Assert.Equal(101, tapConveyor.CurrentActions);
                GameHost.Click("ConveyorView.Tap");
                Assert.Equal(102, tapConveyor.CurrentActions);
            }
        }
    }
}
