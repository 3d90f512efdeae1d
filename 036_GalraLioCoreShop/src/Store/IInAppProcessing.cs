namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// Shows the player that an in-app purchase is in progress, and when it fails.
    /// </summary>
    public interface IInAppProcessing
    {
        void Init();
    }
}
