/*
 * Models a town building that rises from level 0 to MaxLevel through config-defined stages. Each
 * level change rebuilds a passive bonus, activated in the town's parameter scope. At levels whose
 * config has an active bonus, the building also creates or upgrades an ActiveBonusBuildingShopItem
 * registered with the shop. Serialize and ApplyProgress carry the level and the active bonus
 * timing through saves. ApplyProgress is meant for a fresh building with injection done. Upgrade
 * dispatches BuildingUpgraded as animated, while a restore dispatches it as not animated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.Core.Shop;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class Building
    {
        [Inject]
        public BuildingUpgraded BuildingUpgraded { get; set; }
        
        [Inject]
        public BonusUnlocked BonusUnlocked { get; set; }
        
        [Inject]
        public IBonusActivator BonusActivator { get; set; }

        [Inject]
        public IParametersScopeProvider ScopeProvider { get; set; }
        
        [Inject]
        public IGameParameterProvider GameParameterProvider { get; set; }

        [Inject]
        public IShop Shop { get; set; }

        [Inject]
        public BuildingBonusGenerator BonusGenerator { get; set; }
        
        public string Id { get; private set; }
        public int Level { get; private set; }
        public Town Town { get; private set; }

        public bool Completed => Level == MaxLevel;
        public bool NotStartedYet => Level == 0;
        public int MaxLevel { get; private set; }
        
        /// <summary>
        /// Last() throws if the config gives no stages.
        /// </summary>
        public BuildingStage MaxStage => Stages.Last();

        /// <summary>
        /// Placeholder with no town and MaxLevel 0, so it counts as both completed and not started.
        /// </summary>
        public static Building Default()
        {
            return new Building("null")
            {
                Stages = new List<BuildingStage> {new BuildingStage()},
                Config = new BuildingConfig() {Name = "Null"}
            };
        }

        public BuildingConfig Config { get; private set; }
        public BuildingStage CurrentStage => GetStageAtLevel(Level);
        
        public List<BuildingStage> Stages { get; private set; }

        public int CurrentBonusStage { get; private set; }
        public Bonus CurrentPassiveBonus { get; private set; }
        public ActiveBonusBuildingShopItem ActiveBonusShopItem { get; private set; }

        private Building(string id)
        {
            Id = id;
        }
        
        public Building(Town town, BuildingConfig config)
        {
            Id = config.Id;
            this.Town = town;
            Config = config;
            MaxLevel = config.MaxLevel;
            Stages = config.GetStages();
        }

        public (int level, Bonus) GetNextBonus()
        {
            // Returns -1 with no bonus at max level; a level with no descriptor gives a null
            // bonus.
            if (Level == MaxLevel)
                return (-1, null);
            
            var (nextLevel, descriptor) = Config.GetNextActiveBonusAfter(Level);
            return (nextLevel, descriptor?.PrepareBonus(GameParameterProvider));
        }

        public Bonus GetActiveBonusAtNextLevel()
        {
            if (Level == MaxLevel)
                return null;

            // Looks only at the level directly after the current one, unlike GetNextBonus, which
            // searches forward.
            var (descriptor, _) = Config.GetBonusAtLevel(Level + 1);
            return descriptor?.PrepareBonus(GameParameterProvider);
        }

        public Bonus GetPassiveBonusAtNextLevel()
        {
            if (Level == MaxLevel)
                return null;

            int levelToGet = Level + 1;
            // Uses the stage of the next level, so a stage boundary at that level is reflected in
            // the preview.
            return Config.GetPassiveBonusAtStage(GameParameterProvider, GetStageAtLevel(levelToGet), levelToGet);
        }

        public BuildingSaveData Serialize()
        {
            var result = new BuildingSaveData()
            {
                Level = Level,
                Id = Id
            };

            // Saves the start time of whichever tier is running, which may be the previous one
            // after an upgrade.
            var activeBonus = ActiveBonusShopItem?.GetActiveBonus();
            if (activeBonus != null && activeBonus.IsActive())
            {
                result.ActiveBonusStartTime = activeBonus.ActivationTime;
            }

            if (ActiveBonusShopItem != null && ActiveBonusShopItem.IsPendingActivation)
            {
                result.ActiveBonusPending = true;
            }
            
            return result;
        }

        public void ApplyProgress(BuildingSaveData saveData)
        {
            Level = saveData.Level;
            // Level 0 or below restores nothing beyond the level itself.
            if (Level <= 0)
                return;

            CurrentPassiveBonus = Config.GetPassiveBonusAtStage(GameParameterProvider, CurrentStage, Level);

            var (activeBonusLevel, activeBonusDescriptor, price) = Config.GetCurrentActiveBonusAtStage(Level);
            if (activeBonusDescriptor == null)
                return;
            
            // Rebuilds the shop item from the config rather than from saved data, so only timing
            // and the pending flag come from the save.
            ActiveBonusShopItem = new ActiveBonusBuildingShopItem(GameParameterProvider, activeBonusDescriptor, price);
            Shop.PrepareItem(ActiveBonusShopItem);
            
            CurrentBonusStage = activeBonusLevel;
            BonusActivator.ActivateNow(CurrentPassiveBonus, ScopeProvider.GetScopeFor(Town));
            
            var now = DateTime.UtcNow;
            // A saved start of 10:00 with a 30 min duration, restored at 10:20, ends at 10:30,
            // which is later than now, so the bonus restarts backdated with 10 min left. An
            // expired bonus that was pending instead starts from now.
            if (saveData.ActiveBonusStartTime != null &&
                saveData.ActiveBonusStartTime + ActiveBonusShopItem.Bonus.Duration > now)
            {
                ActiveBonusShopItem.ActivateAt(saveData.ActiveBonusStartTime.Value);
            } 
            else if (saveData.ActiveBonusPending)
            {
                ActiveBonusShopItem.ActivateAt(now);
            }

            // The not-animated flag lets listeners tell a restore from a real upgrade.
            BuildingUpgraded.Dispatch(this, Shared.Utils.Animated.Disabled);
        }

        private void RefreshBonus()
        {
            if (CurrentPassiveBonus != null)
            {
                // Deactivates the old passive bonus first so two passive tiers are not active
                // together.
                BonusActivator.Deactivate(CurrentPassiveBonus);
            }
                
            CurrentPassiveBonus = Config.GetPassiveBonusAtStage(GameParameterProvider, CurrentStage, Level);
            BonusActivator.ActivateNow(CurrentPassiveBonus, ScopeProvider.GetScopeFor(Town));
                
            var (descriptor, price) = Config.GetBonusAtLevel(Level);
            // Levels without an active bonus leave the shop item and CurrentBonusStage at the last
            // level that had one.
            if (descriptor == null)
                return;

            if (ActiveBonusShopItem == null)
            {
                ActiveBonusShopItem = new ActiveBonusBuildingShopItem(GameParameterProvider, descriptor, price);
                Shop.PrepareItem(ActiveBonusShopItem);
            }
            else
            {
                ActiveBonusShopItem.UpgradeWith(descriptor, price);
            }

            CurrentBonusStage = Level;
        }
        
        public void Upgrade()
        {
            if (Completed)
                return;

            // Level must rise before RefreshBonus, which reads it to pick the stage and bonuses.
            Level++;
            
            RefreshBonus();

            BuildingUpgraded.Dispatch(this, Shared.Utils.Animated.Enabled);
        }
        
        private BuildingStage GetStageAtLevel(int level)
        {
            // Takes the last stage in list order whose Level is at or below the given level. For
            // example, stages at 0, 5 and 10 give the stage at 5 for level 7. If no stage matches,
            // a default stage is returned.
            return Stages.LastOrDefault(stage => stage.Level <= level) ?? new BuildingStage();
        }
    }
}
