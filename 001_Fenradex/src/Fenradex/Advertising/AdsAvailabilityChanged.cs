/*
 * Strange signal that hands a single bool to its listeners on dispatch.
 */
using strange.extensions.signal.impl;

namespace Fenradex.Advertising
{
    public class AdsAvailabilityChanged : Signal<bool>
    {}
}
