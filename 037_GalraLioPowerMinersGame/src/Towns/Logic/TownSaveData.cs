/*
 * Saved state of one town: its index and each building's saved progress.
 */
namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class TownSaveData
    {
        public int Index { get; set; }

        public BuildingSaveData[] Buildings { get; set; }
    }
}
