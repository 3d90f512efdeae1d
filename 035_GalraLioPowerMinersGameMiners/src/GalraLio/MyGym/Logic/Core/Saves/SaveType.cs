namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// How urgent a requested save is. SaveScheduler.DelayFor gives each its wait; the urgent
    /// ones are written at once.
    /// </summary>
    public enum SaveType
    {
        Commit,
        ForceOnline,
        Full,
        AllData,
        Blocking,
        SessionDataSave,
        Normal,
        Small,
        Migration,
        Delayed,
        Slow,
        Rare
    }
}
