namespace GalraLio.PowerMiners.Game.Saves.Data
{
    public class CompareResult
    {
        public bool AreEqual { get; set; }

        /// <summary>
        /// The meta of the more advanced save; null when AreEqual.
        /// </summary>
        public SaveMeta BestOne { get; set; }
    }
}
