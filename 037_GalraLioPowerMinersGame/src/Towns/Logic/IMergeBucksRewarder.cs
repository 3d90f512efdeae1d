namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    /// <summary>
    /// Pays bucks for merges; it works from its creation on, so callers only need it resolved.
    /// </summary>
    public interface IMergeBucksRewarder
    {
    }
}
