/*
 * Records each claimed daily login reward that is a bonus, or a bonus inside a gift box, together
 * with its claim time, and writes these records through the save component. On load, each record
 * is matched by item id against the current daily login items. Its bonus is re-activated from the
 * stored start time if it has not yet run out, and only those records are kept. Expired or
 * unmatched records therefore disappear at the next save. Start must run before claims are
 * tracked, because the claim listener is added there.
 */
using Fenradex.DailyLogin;
using Fenradex.DailyLogin.Domain;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.DailyLogin.Rewards;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.Shared.Data;

namespace GalraLio.PowerMiners.DailyLogin
{
    internal sealed class DailyLoginBonusSaver : SaveableComponent<DailyLoginBonusSaveData>
    {
        /// <summary>
        /// Live records, filled by claims and by Deserialize and copied out by Serialize.
        /// </summary>
        private readonly List<DailyLoginBonusItemSaveData> Items = new List<DailyLoginBonusItemSaveData>();

        [Inject] public IDailyLogin DailyLogin { private get; set; }
        [Inject] public DailyLoginClaimed DailyLoginClaimed { private get; set; }
        [Inject] public IGameParameterProvider GameParameterProvider { private get; set; }
        [Inject] public IBonusActivator BonusActivator { private get; set; }
        [Inject] public ITimeProvider TimeProvider { private get; set; }

        public override async Task Start()
        {
            await base.Start();

            DailyLoginClaimed.AddListener(OnDailyLoginClaimed);
        }

        private void OnDailyLoginClaimed(DailyLoginClaimedArgs args)
        {
            DailyLoginReward reward = args.Item.RewardTask.Reward;
            // A claim without a reward records nothing.
            if (reward == null) return;

            if (reward is DailyLoginBonusReward)
            {
                AddItem();
            }
            else if (reward is DailyLoginGiftBoxReward giftReward)
            {
                // A gift box gets one record per bonus slot, keyed by slot index. For example,
                // rewards [currency, bonus, bonus] add two records with indices 1 and 2.
                for (int i = 0, count = giftReward.Rewards.Length; i < count; i++)
                {
                    if (giftReward.Rewards[i] is DailyLoginBonusReward)
                    {
                        AddItem(i);
                    }
                }
            }

            void AddItem(int? index = null)
            {
                Items.Add(new DailyLoginBonusItemSaveData
                {
                    BonusActivation = TimeProvider.CurrentTime,
                    ItemId = args.Item.Id,
                    SubItemIndex = index
                });

                // Each added record schedules its own save.
                ScheduleSave();
            }
        }

        public override DailyLoginBonusSaveData Serialize()
        {
            // Copies the list so later claims do not change the returned snapshot; the record
            // objects themselves are shared.
            return new DailyLoginBonusSaveData { Items = new List<DailyLoginBonusItemSaveData>(Items) };
        }

        public override bool Deserialize(DailyLoginBonusSaveData save, System.DateTime lastSaveTime)
        {
            // A missing save or a missing record list leaves the saver empty and still counts as a
            // successful load; every path here returns true.
            if (save?.Items == null) return true;

            var items = DailyLogin.Items;

            foreach (var saveData in save.Items)
            {
                // Takes the first item with the same id. A record whose item no longer exists is
                // dropped, because it never reaches Items.
                DailyLoginItem daily = items.FirstOrDefault(t => t.Id == saveData.ItemId);
                if (daily != null)
                {
                    CheckRewardForBonus(daily, saveData);
                }
            }

            return true;

            void CheckRewardForBonus(DailyLoginItem daily, DailyLoginBonusItemSaveData saveData)
            {
                DailyLoginReward reward = daily.RewardTask.Reward;

                if (reward == null) return;

                if (reward is DailyLoginGiftBoxReward giftReward)
                {
                    FindActivateBonusRewardInGiftReward(giftReward, saveData);
                    return;
                }

                if (reward is DailyLoginBonusReward bonusReward)
                {
                    ActivateBonusReward(bonusReward, saveData);
                }
            }

            void FindActivateBonusRewardInGiftReward(DailyLoginGiftBoxReward giftBoxReward, DailyLoginBonusItemSaveData saveData)
            {
                // A record without a slot index cannot point into a gift box, and an index at or
                // past the array length is ignored.
                if (saveData.SubItemIndex == null) return;
                if (giftBoxReward.Rewards.Length <= saveData.SubItemIndex) return;

                if (giftBoxReward.Rewards[saveData.SubItemIndex.Value] is DailyLoginBonusReward bonusReward)
                {
                    ActivateBonusReward(bonusReward, saveData);
                }
            }

            void ActivateBonusReward(DailyLoginBonusReward bonusReward, DailyLoginBonusItemSaveData saveData)
            {
                // Skips bonuses that ended before now. For example, a bonus activated at 10:00
                // with 3600 seconds ends at 11:00: at 10:30 it is restored, and at 11:30 it is
                // skipped. A bonus checked exactly at its end is still restored, because the test
                // is strict.
                if (saveData.BonusActivation.AddSeconds(bonusReward.Bonus.Duration.DurationSeconds) < TimeProvider.CurrentTime) return;

                Bonus bonus = bonusReward.Bonus.PrepareBonus(GameParameterProvider);

                // Activates the bonus with the stored start time rather than now, then re-adds the
                // record so it survives the next save.
                BonusActivator.ActivateInPast(bonus, saveData.BonusActivation);
                Items.Add(saveData);
            }
        }
    }
}
