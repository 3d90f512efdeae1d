using System;
using LanvoVel.Shared.Ui.Faders;

namespace LanvoVel.Shared.Ui
{
    /// <summary>
    /// Base of every window made by UiBuilder. Opening dispatches WindowOpening, fades the window
    /// in (when it has a UiFader) and dispatches WindowOpened. Close runs BeforeClosing, raises
    /// Closing and WindowClosing, fades the window out, raises Closed and WindowClosed and
    /// destroys it.
    /// </summary>
    public abstract class Window : strange.extensions.mediation.impl.View
    {
        public event Action Closing;
        public event Action Closed;

        [Inject] public WindowOpening WindowOpening { get; set; }
        [Inject] public WindowOpened WindowOpened { get; set; }
        [Inject] public WindowClosing WindowClosing { get; set; }
        [Inject] public WindowClosed WindowClosed { get; set; }

        public virtual bool IsPopup => false;
        public virtual bool CloseOnBackgroundClick => false;
        public virtual bool TransparentBack => false;

        private bool closing;

        /// <summary>
        /// Back closes the windows a background click would close; others decide for themselves.
        /// </summary>
        public virtual void OnBackPressed()
        {
            if (CloseOnBackgroundClick)
                Close();
        }

        public void Close()
        {
            if (closing)
                return;

            closing = true;
            BeforeClosing();
            Closing?.Invoke();
            WindowClosing?.Dispatch(this);

            var fader = GetComponent<UiFader>();
            if (fader)
                fader.FadeOut(FinishClosing);
            else
                FinishClosing();
        }

        protected virtual void BeforeClosing()
        {
        }

        /// <summary>
        /// Runs once the window is shown and its fade-in has ended.
        /// </summary>
        protected virtual void OnWindowOpened()
        {
        }

        internal virtual void SetOptions(IWindowOptions options)
        {
        }

        /// <summary>
        /// Called by UiBuilder after the options are set and the window is injected.
        /// </summary>
        internal virtual void Open()
        {
            WindowOpening?.Dispatch(this);

            var fader = GetComponent<UiFader>();
            if (fader)
                fader.FadeIn(FinishOpening);
            else
                FinishOpening();
        }

        private void FinishOpening()
        {
            OnWindowOpened();
            WindowOpened?.Dispatch(this);
        }

        private void FinishClosing()
        {
            Closed?.Invoke();
            WindowClosed?.Dispatch(this);
            if (this)
                Destroy(gameObject);
        }
    }
}
