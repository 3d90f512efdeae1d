namespace GalraLio.Shared.Views.UI
{
    /// <summary>
    /// Marks a UI element that may stop a drag started over it; each draggable decides which
    /// blockers stop it.
    /// </summary>
    public interface IUiDragBlocker
    {
    }
}
