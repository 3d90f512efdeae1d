/*
 * Owns the towns, tracks the current one and saves their progress. Prepare builds one Town per
 * config, links each town to the one before it, injects towns and buildings, and registers their
 * shop items. Deserialize looks towns up in the list that Prepare builds, so Prepare must run
 * first. Each change of current town is followed by a TownLoaded dispatch, and SwitchTo first
 * waits for the mine with the same index. A save holds only unlocked towns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using strange.extensions.context.api;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.Shared.Data;
using GalraLio.Shared.Saves.Data.Components;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public interface ITownsManager
    {
        Town GetTownByIndex(int index);
        Town GetCurrentTown();
        Town GetLastTown();
        void SwitchToNextTown();
        List<Town> AllTowns { get; }
        Task SwitchTo(Town town);
    }

    public class TownsManager : SaveableComponent<TownsSaveData>, ITownsManager, IUnlockedMinesProvider
    {
        [Inject] public TownsConfig TownsConfig { get; set; }
        [Inject] public TownLoaded TownLoaded { get; set; }
        [Inject] public IShop Shop { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }

        /// <summary>
        /// Returns a new list, so callers cannot change the manager's own list.
        /// </summary>
        public List<Town> AllTowns => towns.ToList();

        private List<Town> towns;
        private Town currentTown;

        /// <summary>
        /// Each unlocked town maps to the mine whose id equals the town index.
        /// </summary>
        public List<Mine> GetUnlockedMines() => towns
            .Where(town => town.Unlocked)
            .Select(town => MinesManager.GetMineById(town.Index)).ToList();

        public Town GetTownByIndex(int index) => towns.FirstOrDefault(town => town.Index == index);

        public Town GetLastTown() => towns.Last();

        public async Task SwitchTo(Town town)
        {
            currentTown = town;
            await MinesManager.SwitchMine(town.Index);
            TownLoaded.Dispatch(currentTown);
        }

        public void SwitchToNextTown()
        {
            // Picks the last unlocked town in config order, which is not necessarily the town
            // after the current one; throws if no town is unlocked.
            currentTown = towns.Last(town => town.Unlocked);
            TownLoaded.Dispatch(currentTown);
        }

        public Town GetCurrentTown() => currentTown;

        public override void Prepare()
        {
            base.Prepare();
            towns = TownsConfig.Towns.Select(config => new Town(config)).ToList();

            for (int i = 0; i < towns.Count; i++)
            {
                var town = towns[i];
                // The first town has no predecessor and gets no shop item, so it cannot be bought.
                if (i > 0)
                {
                    town.PreviousTown = towns[i - 1];
                    Shop.RegisterItem(new TownShopItem(town));
                }
                Binder.injector.Inject(town);

                foreach (var building in town.Buildings)
                {
                    Binder.injector.Inject(building);
                    // The second argument is the number of levels still left, MaxLevel minus
                    // Level.
                    Shop.RegisterItem(new BuildingShopItem(building), building.MaxLevel - building.Level);
                }
            }
        }

        public override async Task Start()
        {
            // Announces the current town restored by Deserialize, so listeners such as
            // TownScopesProvider receive its scope.
            TownLoaded.Dispatch(currentTown);
        }

        protected override TownsSaveData PrepareInitialSave()
        {
            // A new game saves only the town whose config index is 1, and makes it current; this
            // throws if no config has index 1. The fresh Town is not unlocked, but ApplyProgress
            // unlocks it when the save is loaded.
            var firstTown = TownsConfig.Towns.First(config => config.Index == 1);
            var save = new TownsSaveData
            {
                Towns = new[] { new Town(firstTown).Serialize() },
                CurrentTown = firstTown.Index
            };
            return save;
        }

        public override TownsSaveData Serialize() => new TownsSaveData
        {
            Towns = towns
                .Where(town => town.Unlocked)
                .Select(town => town.Serialize())
                .ToArray(),
            CurrentTown = currentTown.Index,
        };

        public override bool Deserialize(TownsSaveData save, DateTime lastSaveTime)
        {
            // Throws if the saved current index matches no configured town.
            currentTown = towns.First(town => town.Index == save.CurrentTown);

            foreach (var townSave in save.Towns)
            {
                var town = towns.First(t => t.Index == townSave.Index);
                // ApplyProgress unlocks every saved town, which matches Serialize writing only
                // unlocked towns.
                town.ApplyProgress(townSave);
            }

            return true;
        }
    }

    [SaveComponent("Towns")]
    public class TownsSaveData : IComponentSave
    {
        public TownSaveData[] Towns { get; set; }

        public int CurrentTown { get; set; }
    }
}
