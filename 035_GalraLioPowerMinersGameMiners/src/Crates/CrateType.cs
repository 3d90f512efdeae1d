namespace GalraLio.PowerMiners.Game.Miners.Crates
{
    public enum CrateType
    {
        /// <summary>
        /// Regular is 0, the value of an unset CrateType field.
        /// </summary>
        Regular,
        Free,
        Gold,
        Present
    }
}
