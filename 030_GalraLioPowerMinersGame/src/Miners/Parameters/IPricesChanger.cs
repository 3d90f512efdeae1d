namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    /// <summary>
    /// Marks a modifier that changes prices; registering or removing one raises PricesModified.
    /// </summary>
    public interface IPricesChanger
    {
    }
}
