namespace GalraLio.PowerMiners.Game.Miners.Tasks
{
    /// <summary>
    /// A task's state as its queue polls it; a new task proceeds until it completes.
    /// </summary>
    public enum UpdateResult
    {
        Proceed,
        Complete
    }
}
