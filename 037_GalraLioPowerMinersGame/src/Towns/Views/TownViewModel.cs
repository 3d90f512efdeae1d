/*
 * Copies a town's name, index, unlocked and completed flags at construction. These copies do not
 * follow later changes to the town, which stays reachable through Town.
 */
using GalraLio.PowerMiners.Game.Towns.Logic;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    public class TownViewModel
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public bool Unlocked { get; set; }
        public bool Completed { get; set; }
        public Town Town { get; private set; }

        public TownViewModel(Town town)
        {
            Name = town.Name;
            Index = town.Index;
            Unlocked = town.Unlocked;
            Completed = town.Completed;
            Town = town;
        }
    }
}
