namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Config
{
    public class DoubleIncomeGeneralConfig
    {
        /// <summary>
        /// Double income opens once mine 1 has merged a miner of this level.
        /// </summary>
        public int UnlockLevel { get; set; }

        /// <summary>
        /// How long one purchase doubles the income of a mine.
        /// </summary>
        public double DurationSeconds { get; set; }

        /// <summary>
        /// Multiplier of the mine's income while double income runs.
        /// </summary>
        public float Multiplier { get; set; } = 2f;

        public int GemsPrice { get; set; }

        public string Placement { get; set; }

        public string DoubleIncomeEverywherePlacement { get; set; }
    }
}
