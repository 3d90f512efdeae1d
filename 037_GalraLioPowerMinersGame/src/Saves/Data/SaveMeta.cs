namespace GalraLio.PowerMiners.Game.Saves.Data
{
    /// <summary>
    /// A short summary of a save's progress, used to choose between two saves of one player.
    /// </summary>
    public abstract class SaveMeta
    {
        /// <summary>
        /// Either AreEqual is set, or BestOne is this meta or the other one.
        /// </summary>
        public abstract CompareResult CompareTo(SaveMeta other);
    }
}
