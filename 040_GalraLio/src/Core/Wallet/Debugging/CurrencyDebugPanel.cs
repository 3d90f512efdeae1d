/*
 * A debug panel for one currency type, set in the inspector, that can add a chosen amount to the
 * wallet or spend the whole balance. The chosen amount is kept in PlayerPrefs per currency and
 * stepped up or down by factors of ten.
 */
using System;
using JetBrains.Annotations;
using GalraLio.Core.Wallet.Views;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Views.Ui;
using GalraLio.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.Core.Wallet.Debugging
{
    public class CurrencyDebugPanel : strange.extensions.mediation.impl.View
    {
        [SerializeField] private CurrencyType type;
        [SerializeField] private Image icon;
        [SerializeField] private Text amountText;

        private Amount currentAmount;
            
        [Inject]
        public IWallet Wallet { get; set; }

        /// <summary>
        /// One stored entry per currency type, so each panel keeps its own amount.
        /// </summary>
        private string Key => $"currency_debug_{type}";

        protected override void Start()
        {
            base.Start();

            // With no saved value yet, the amount starts at 100.
            currentAmount = PlayerPrefs.HasKey(Key) ? PlayerPrefs.GetFloat(Key) : 100;
            
            RefreshAmount();

            icon.sprite = Icons.Get<WalletIcons>().IconByType(type);
        }
            
        [UsedImplicitly]
        public void Reset()
        {
            // Spends exactly the current balance of this currency, bringing it to zero.
            Wallet.Spend(Wallet.GetAmountOf(type).Of(type), "debug_reset");
        }
        
        [UsedImplicitly]
        public void AddCurrent()
        {
            Wallet.Add(currentAmount.Of(type), "debug_add");
        }

        [UsedImplicitly]
        public void IncreaseAmount()
        {
            currentAmount *= 10;

            RefreshAmount();
        }

        [UsedImplicitly]
        public void DecreaseAmount()
        {
            // Divides by ten but never goes below 1; for example 100 becomes 10, then 1, and then
            // stays at 1.
            currentAmount = Math.Max(currentAmount /= 10, 1);
            
            RefreshAmount();
        }

        private void RefreshAmount()
        {
            // Saving on every refresh lets the chosen amount survive restarts.
            PlayerPrefs.SetFloat(Key, (float) currentAmount);
            amountText.text = currentAmount.ToString();
        }
    }
}
