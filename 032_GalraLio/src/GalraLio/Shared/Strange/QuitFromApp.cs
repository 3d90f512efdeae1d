/*
 * Strange signal with one bool argument; it declares no members of its own.
 */
using strange.extensions.signal.impl;

namespace GalraLio.Shared.Strange
{
    public class QuitFromApp : Signal<bool>
    {
    }
}
