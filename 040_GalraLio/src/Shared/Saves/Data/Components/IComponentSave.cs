namespace GalraLio.Shared.Saves.Data.Components
{
    /// <summary>
    /// One part of the game's save. Each implementation carries a [SaveComponent] name, under
    /// which it is stored in the save, and is registered through SaveInjector.Register.
    /// </summary>
    public interface IComponentSave
    {
    }
}
