using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// Asks SaveScheduler for a save of the given urgency.
    /// </summary>
    [Implements]
    public class SaveRequested : Signal<SaveType>
    {
    }
}
