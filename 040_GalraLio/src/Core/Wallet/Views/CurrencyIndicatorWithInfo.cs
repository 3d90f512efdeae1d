/*
 * A currency indicator that can show an info panel describing its currency. Opening the panel
 * subscribes to screen taps, and the next tap hides it and unsubscribes, so the listener is only
 * attached while the panel is visible.
 */
using JetBrains.Annotations;
using GalraLio.Shared.Dragging;
using GalraLio.Shared.Localization;
using TMPro;
using UnityEngine;

namespace GalraLio.Core.Wallet.Views
{
    public sealed class CurrencyIndicatorWithInfo : CurrencyIndicator
    {
        [EditorAssigned, SerializeField] private GameObject info;
        [SerializeField, EditorAssigned] private TMP_Text message;
        
        [Inject]
        public UserTappedOnScreen UserTappedOnScreen { private get; set; }

        protected override void Start()
        {
            base.Start();
            
            // The localization key is the prefix with the inherited currency value appended.
            message.text = L10n.Localize("windowTipPopUpDescription" + currency);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Covers the case where the indicator is destroyed while the panel is still showing.
            UserTappedOnScreen?.RemoveListener(OnUserTappedOnScreen);
        }

        private void OnUserTappedOnScreen()
        {
            // Any tap anywhere closes a visible panel.
            if (info.activeInHierarchy)
            {
                info.SetActive(false);

                UserTappedOnScreen?.RemoveListener(OnUserTappedOnScreen);
            }
        }

        [UsedImplicitly]
        public void ShowCurrencyInformation()
        {
            // The guard stops a second tap on the button from adding the listener twice.
            if (!info.activeInHierarchy)
            {
                info.SetActive(true);
                
                UserTappedOnScreen.AddListener(OnUserTappedOnScreen);
            }
        }
    }
}
