/*
 * Single config value: the unlock level for mine cells.
 */
namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    public sealed class MineCellConfig
    {
        public int UnlockLevel { get; set; }
    }
}
