using UnityEngine;

namespace GalraLio.MyGym.View.UI.HUD.Elements.Buttons
{
    /// <summary>
    /// A hint that shows and hides itself; subclasses say what a click does and what they listen
    /// to while they live.
    /// </summary>
    public abstract class SmartHintButton : strange.extensions.mediation.impl.View
    {
        public bool IsShown => gameObject.activeSelf;

        protected override void Start()
        {
            base.Start();
            Init();
            Subscribe();
        }

        protected override void OnDestroy()
        {
            Unsubscribe();
            base.OnDestroy();
        }

        public abstract void OnClick();

        protected abstract void Init();

        protected abstract void Subscribe();

        protected abstract void Unsubscribe();

        protected void TryShow()
        {
            if (!IsShown)
                gameObject.SetActive(true);
        }

        protected void TryHide()
        {
            if (IsShown)
                gameObject.SetActive(false);
        }
    }
}
