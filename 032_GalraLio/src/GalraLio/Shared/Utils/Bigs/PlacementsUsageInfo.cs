namespace GalraLio.Shared.Utils.Bigs
{
    /// <summary>
    /// Ad placement names for prices that can be paid by watching an ad.
    /// </summary>
    public static class PlacementsUsageInfo
    {
        public const string OpenFreeMiner = "OpenFreeMiner";
    }
}
