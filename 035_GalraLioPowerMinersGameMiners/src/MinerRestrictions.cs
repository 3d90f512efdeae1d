/*
 * Holds five flags, each forbidding one miner action. AllowAll clears every flag and BlockAll sets
 * every flag.
 */
namespace GalraLio.PowerMiners.Game.Miners
{
	public class MinerRestrictions
	{
		public bool MovingForbidden { get; set; }
		public bool SendingToMineForbidden { get; set; }
		public bool ReturningFromMineForbidden { get; set; }
		public bool MergingForbidden { get; set; }
		public bool RecyclingForbidden { get; set; }

		public void AllowAll()
		{
			ChangeAllTo(false);
		}

		public void BlockAll()
		{
			ChangeAllTo(true);
		}

		/// <summary>
		/// Sets all five flags to the same value.
		/// </summary>
		private void ChangeAllTo(bool value)
		{
			RecyclingForbidden = value;
			MovingForbidden = value;
			SendingToMineForbidden = value;
			ReturningFromMineForbidden = value;
			MergingForbidden = value;
		}
	}
}
