/*
 * Empty signal; AppContext.Launch dispatches it to run the startup command sequence.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Strange.Contexts
{
    [Implements]
    public class StartApp : Signal
    {
        
    }
}
