namespace LanvoVel.Shared.Strange
{
    /// <summary>
    /// Opens a window again the way it was opened before.
    /// </summary>
    public interface IOpener
    {
        void Open();
    }
}
