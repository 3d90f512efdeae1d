/*
 * Defines the signal raised when a daily reward is claimed, which carries the claimed item, and
 * the signal raised when the next reward becomes available.
 */
using strange.extensions.signal.impl;

namespace Fenradex.DailyLogin
{
    public sealed class DailyLoginClaimed : Signal<DailyLoginClaimedArgs>
    {
    }

    public sealed class DailyLoginAvailable : Signal
    {
    }

    public sealed class DailyLoginClaimedArgs
    {
        public readonly DailyLoginItem Item;

        public DailyLoginClaimedArgs(DailyLoginItem item)
        {
            Item = item;
        }
    }
}
