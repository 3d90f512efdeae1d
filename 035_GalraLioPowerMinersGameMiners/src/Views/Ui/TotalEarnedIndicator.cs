/*
 * Shows the lifetime IdleCoins total, computed as the account's current amount plus what has been
 * spent. It refreshes at Start and on each IdleCoins account change.
 */
using JetBrains.Annotations;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using TMPro;
using UnityEngine;
using View = strange.extensions.mediation.impl.View;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    public class TotalEarnedIndicator : View {
        [Inject]
        public AccountValueChanged AccountValueChanged { get; set; }
        [Inject]
        public IWallet Wallet { get; set; }

        [EditorAssigned]
        [SerializeField]
        private TMP_Text amount;


        protected override void Start() {
            base.Start();
            
            AccountValueChanged.AddListener(Refresh);
            
            Refresh();
        }


        private void Refresh(AccountChangedArgs obj = null) {
            // A null argument comes from the direct call in Start and forces a refresh; a signal
            // for any other currency is ignored.
            if (obj != null) {
                if (obj.Type != CurrencyType.IdleCoins) {
                    return;
                }
            }
            
            
            Account account = Wallet.GetAccount(CurrencyType.IdleCoins);
            // For example, a balance of 40 with 60 spent displays 100.
            amount.SetText((account.Amount + account.Spent).ToString());
        }


        protected override void OnDestroy() {
            base.OnDestroy();
            AccountValueChanged?.RemoveListener(Refresh);
        }
    }
}
