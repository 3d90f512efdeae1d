/*
 * Handles a BuildingUpgraded dispatch. It finds the town that owns the building, using First,
 * which throws if no town holds it. It dispatches TownCompleted when that town is complete. It
 * grants one star when the building's level equals the level where its current stage begins, which
 * means the upgrade has just entered a new stage.
 */
using System.Linq;
using strange.extensions.command.impl;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Utils;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class BuildingUpgradedCommand : Command
    {
        [Inject]
        public IRewarder Rewarder { get; set; }

        [Inject]
        public Building Building { get; set; }

        [Inject]
        public TownCompleted TownCompleted { get; set; }
        
        [Inject]
        public Animated Animated { get; set; }
        
        [Inject]
        public ITownsManager TownsManager { get; set; }
        
        public override void Execute()
        {
            // Restores dispatch as not animated, so loading a save grants no stars and fires no
            // completion.
            if (!Animated)
                return;

            var town = TownsManager.AllTowns.First(t => t.Buildings.Contains(Building));
            
            if (town.Completed)
            {
                TownCompleted.Dispatch(town);
            }
            
            // For example, with stages starting at levels 0, 5 and 10, only reaching level 5 or 10
            // gives a star.
            if (Building.Level != Building.CurrentStage.Level)
                return;

            Rewarder.GiveReward(new RewardOptions()
            {
                Reward = new StarReward(1),
                PopUp = OptionalPosition.Empty
            });
        }
    }
}
