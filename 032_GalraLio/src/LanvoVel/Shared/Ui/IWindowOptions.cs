namespace LanvoVel.Shared.Ui
{
    /// <summary>
    /// Marks the options a window is opened with; each window type declares its own.
    /// </summary>
    public interface IWindowOptions
    {
    }
}
