/*
 * Gives rewards to the player and keeps each reward whose fly-in animation is still running in the
 * save, so it is not lost. Every entry point funnels into GiveRewards, which injects each reward
 * and passes it to GiveSingleReward. Rewards without particles are given at once. The others are
 * stored under a new id, then given by VisualRewarder's callback, which also deletes the id.
 * Entries still stored when the game next starts are given by GiveDelayRewards. SaveData is the
 * one dictionary shared by these paths and by Serialize and Deserialize.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Rewards.Data;
using GalraLio.MyGym.View.Rewards;
using GalraLio.Shared.Data;
using GalraLio.Shared.Saves.Data.Components;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;
using Fenradex.Game.Flow;
using UnityEngine.Events;


namespace GalraLio.MyGym.Logic.Rewards {
    internal sealed class Rewarder : SaveableComponent<RewarderSaveData>, IRewarder {

        [Inject]
        public LazyInject<VisualRewarder> VisualRewarder { private get; set; }

        [Inject]
        public IRewardDataFactory RewardDataFactory { private get; set; }

        [Inject]
        public GameStartedAwaiter GameStartedAwaiter { private get; set; }

        private RewarderSaveData saveData;

        private RewarderSaveData SaveData {
            // Created lazily, so the dictionary exists before any save is loaded and also after
            // Deserialize receives null.
            get { return this.saveData ?? (saveData = new RewarderSaveData()); }
            set { saveData = value; }
        }

        [PostConstruct]
        public void PostConstruct() {
            GameStartedAwaiter.OnGameStarted(GiveDelayRewards);
        }

        public void Init() {
            Prepare();
        }

        private void GiveDelayRewards() {
            // Entries are copied and the dictionary is cleared before giving, so each stored
            // reward is processed once even though every Give requests a save. A null factory
            // result is simply dropped along with the rest.
            var rewardDatas = new List<RewardData>(SaveData.DelayRewards.Values.ToList());
            SaveData.DelayRewards.Clear();
            foreach (var data in rewardDatas) {
                var reward = RewardDataFactory.CreateReward(data);
                if (reward != null) {
                    Binder.injector.Inject(reward, false);
                    reward.Give();
                }
            }
            ScheduleSave();
        }

        public void GiveReward(Reward reward) {
            GiveRewards(new List<RewardOptions> {
                new RewardOptions {Reward = reward}
            });
        }

        public void GiveReward(RewardOptions rewardOptions) {
            GiveRewards(new List<RewardOptions> {
                rewardOptions
            });
        }

        public void GiveRewards(params Reward[] rewards) {
            GiveRewards(rewards.Select(reward => new RewardOptions {
                Reward = reward
            }).ToList());
        }

        public void GiveRewards(List<RewardOptions> rewards) {
            foreach (var options in rewards) {
                // Injection sets SaveRequested, which Reward.Give dispatches after giving.
                Binder.injector.Inject(options.Reward, false);
                GiveSingleReward(options);
            }
            var rewardsWithPopUp = rewards.Where(options => options.PopUp.Activated).ToList();
            if (rewardsWithPopUp.Any()) {
                // All popup rewards share one popup, placed and scaled by the first such option.
                var first = rewardsWithPopUp.First();

                VisualRewarder.Value.ShowRewardsPopup(first.PopUp.Position, first.PopUpScale,
                    rewardsWithPopUp.Select(options => options.Reward).ToArray());
            }
        }

        public string SaveDelayReward(Reward reward) {
            var id = Guid.NewGuid().ToString();
            SaveData.DelayRewards.Add(id, RewardDataFactory.CreateData(reward));
            ScheduleSave();
            return id;
        }

        public bool RemoveDelayReward(string id) {
            var removed = SaveData.DelayRewards.Remove(id);
            ScheduleSave();
            return removed;
        }

        public bool TryGiveDelayReward(string id, bool immediately) {
            if (!SaveData.DelayRewards.TryGetValue(id, out var rewardData)) {
                return false;
            }

            var rewardOptions = new RewardOptions { Reward = RewardDataFactory.CreateReward(rewardData) };
            if (immediately) {
                // With particles cleared, GiveSingleReward gives the reward on the spot instead of
                // animating it; the explosion option is cleared as well.
                rewardOptions.Particles = OptionalPosition.Empty;
                rewardOptions.Explosion = OptionalPosition.Empty;
            }
            GiveReward(rewardOptions);
            
            // The id is removed after giving, and the removal result is what the caller receives.
            return RemoveDelayReward(id);
        }

        private void GiveSingleReward(RewardOptions rewardOptions) {
            var reward = rewardOptions.Reward;
            var particles = rewardOptions.Particles;
            if (!particles.Activated) {
                reward.Give();
                return;
            }

            // The reward is saved before the animation starts; if the session ends mid-flight,
            // GiveDelayRewards gives it on the next start.
            rewardOptions.DelayId = SaveDelayReward(rewardOptions.Reward);

            VisualRewarder.Value.GiveRewardWithParticles(rewardOptions, GiveDelayReward);
        }

        private void GiveDelayReward(RewardOptions options) {
            options.Reward.Give();
            RemoveDelayReward(options.DelayId);
        }

        protected override RewarderSaveData PrepareInitialSave() {
            return new RewarderSaveData();
        }

        public override RewarderSaveData Serialize() {
            // A copy is returned, so later additions or removals do not change a save already
            // handed out.
            return new RewarderSaveData {
                DelayRewards = new Dictionary<string, RewardData>(SaveData.DelayRewards)
            };
        }

        public override bool Deserialize(RewarderSaveData save, DateTime lastSaveTime) {
            SaveData = save;

            return true;
        }
    }
}
