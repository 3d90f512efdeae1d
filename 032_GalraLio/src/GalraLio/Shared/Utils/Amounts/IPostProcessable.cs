namespace GalraLio.Shared.Utils.Amounts
{
    /// <summary>
    /// A config that derives its own values once it has been filled.
    /// </summary>
    public interface IPostProcessable
    {
        void PostProcess();
    }
}
