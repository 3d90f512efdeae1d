namespace GalraLio.Shared.Utils
{
    /// <summary>
    /// Says whether a change is shown with its animation; reads as a bool.
    /// </summary>
    public struct Animated
    {
        public static readonly Animated Enabled = new Animated(true);
        public static readonly Animated Disabled = new Animated(false);

        private readonly bool enabled;

        private Animated(bool enabled)
        {
            this.enabled = enabled;
        }

        public static implicit operator bool(Animated animated) => animated.enabled;

        public override string ToString() => enabled ? nameof(Enabled) : nameof(Disabled);
    }
}
