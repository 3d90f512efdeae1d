namespace LanvoVel.Shared.Ui
{
    /// <summary>
    /// A window opened with options of its own type; DefaultOptions is used when none, or options
    /// of another type, are given. Prepare fills the window from Options before it is shown.
    /// </summary>
    public abstract class Window<TOptions> : Window where TOptions : IWindowOptions
    {
        protected TOptions Options { get; private set; }

        protected abstract TOptions DefaultOptions { get; }

        protected abstract void Prepare();

        internal override void SetOptions(IWindowOptions options)
        {
            Options = options is TOptions typed ? typed : DefaultOptions;
        }

        internal override void Open()
        {
            if (Options == null)
                Options = DefaultOptions;

            Prepare();
            base.Open();
        }
    }
}
