/*
 * Stores a miner's level and working flag, as written by Miner.Serialize.
 */
namespace GalraLio.PowerMiners.Game.Miners
{
	public class MinerSaveData
	{
		public int Level { get; set; }

		public bool IsWorking { get; set; }
	}
}
