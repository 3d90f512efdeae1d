/*
 * Runtime model of one town built from its TownConfig: its buildings, unlock state, star counts
 * and unlock price. Stars sums each building's current stage, and TotalStars sums their maximum
 * stages. Completed needs every building completed, so it is true for a town with no buildings.
 * PreviousTown links towns in order, so a town can be bought only once the previous town is
 * unlocked. Serialize stores the index and the building saves; ApplyProgress restores them and
 * marks the town unlocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.Core.Shop;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class Town
    {
        public int Index { get; private set; }

        /// <summary>
        /// The index is zero-padded to two digits, so index 3 gives the key townName03.
        /// </summary>
        public string Name => L10n.Localize($"townName{Index:00}");

        public List<Building> Buildings { get; private set; }

        public bool Completed => Buildings.All(building => building.Completed);
        
        public bool Unlocked { get; private set; }

        public int Stars => Buildings.Sum(building => building.CurrentStage.Stage);

        public int TotalStars => Buildings.Sum(building => building.MaxStage.Stage);

        public Town PreviousTown { get; set; }

        public ItemPrice UnlockPrice { get; private set; }

        public bool AvailableToBuy => PreviousTown != null && !Unlocked && PreviousTown.Unlocked;

        public Town(TownConfig config)
        {
            Index = config.Index;
            Buildings = config.Buildings.Select(
                buildingConfig => new Building(this, buildingConfig)).ToList();
            UnlockPrice = new ItemPrice(config.Price);
        }

        public void Unlock()
        {
            Unlocked = true;
        }

        public TownSaveData Serialize() => new TownSaveData
        {
            Index = Index,
            Buildings = Buildings.Select(building => building.Serialize()).ToArray()
        };

        public void ApplyProgress(TownSaveData saveData) 
        {
            Unlocked = true;
            foreach (BuildingSaveData buildingSave in saveData.Buildings)
                Buildings.FirstOrDefault(b => b.Id == buildingSave.Id)?.ApplyProgress(buildingSave);
        }
    }
}
