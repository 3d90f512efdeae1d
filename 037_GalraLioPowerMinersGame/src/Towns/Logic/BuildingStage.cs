/*
 * Pairs a stage number with the building level where that stage begins.
 */
namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class BuildingStage
    {
        public int Stage { get; set; }
        public int Level { get; set; }
    }
}
