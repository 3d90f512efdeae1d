/*
 * Hint button whose click does nothing: Show makes it visible through the base TryShow and writes
 * the given description into its text label, and Hide goes through TryHide.
 */
namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    using JetBrains.Annotations;
    using MyGym.View.UI.HUD.Elements.Buttons;
    using UnityEngine;
    using UnityEngine.UI;

    public class BonusDescriptionSmartHint : SmartHintButton
    {
        [SerializeField, EditorAssigned] private Text text;

        /// <summary>
        /// Clicking is a no-op, so the hint changes only through Show and Hide.
        /// </summary>
        public override void OnClick()
        {
        }

        public void Show(string description)
        {
            TryShow();
            text.text = description;
        }

        public void Hide()
        {
            TryHide();
        }

        protected override void Subscribe()
        {
        }

        protected override void Init()
        {
        }

        protected override void Unsubscribe()
        {
        }
    }
}
