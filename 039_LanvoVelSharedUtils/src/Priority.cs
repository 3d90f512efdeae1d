namespace LanvoVel.Shared.Utils
{
    /// <summary>
    /// Orders installers, draggables, tappables and saveables; a higher value comes first where
    /// callers sort descending.
    /// </summary>
    public enum Priority
    {
        Lowest = 0,
        Low = 25,
        Normal = 50,
        Highest = 100,
        Top100 = 100,
    }
}
