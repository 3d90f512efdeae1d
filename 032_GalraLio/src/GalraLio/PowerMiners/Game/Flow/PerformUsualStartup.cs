using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Flow
{
    /// <summary>
    /// Raised by ChooseStartUpTypeCommand for a player who already has a save; its sequence
    /// processes that save.
    /// </summary>
    public class PerformUsualStartup : Signal
    {
    }
}
