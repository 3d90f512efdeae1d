using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Flow
{
    /// <summary>
    /// Raised by ChooseStartUpTypeCommand for a player who has no save yet, neither local nor
    /// online; its sequence prepares the initial save.
    /// </summary>
    public class PerformInitialStartup : Signal
    {
    }
}
