using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace LanvoVel.Shared.Strange
{
    /// <summary>
    /// Dispatches its signal as one step of a command sequence.
    /// </summary>
    public class SignalWrapper<TSignal> : Command where TSignal : Signal
    {
        [Inject]
        public TSignal Signal { get; set; }

        public override void Execute()
        {
            Signal.Dispatch();
        }
    }
}
