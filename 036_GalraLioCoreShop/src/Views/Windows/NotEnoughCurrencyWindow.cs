/*
 * Shows a price and the amount the player is short, and lets the player pay from the wallet. The
 * outcome is reported through the options' BuySuccessful source. Awake sets placeholder view
 * models, and Prepare replaces them with values from the options. Each property setter raises
 * PropertyChanged only on a real change, so UnityWeld bindings refresh. TryBuy spends and closes
 * when the wallet can cover the price, and otherwise opens an info pop-up.
 */
using System.ComponentModel;
using JetBrains.Annotations;
using GalraLio.Core.Wallet;
using GalraLio.Core.Wallet.Views;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Localization;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;

namespace GalraLio.Core.Shop.Views.Windows
{
    [WindowMeta("NotEnoughCurrencyWindow")]
    [UnityWeld.Binding.Binding]
    public class NotEnoughCurrencyWindow : Window<NotEnoughCurrencyWindowOptions>, INotifyPropertyChanged
    {
        private IWallet wallet;
        private UiBuilder uiBuilder;
        private CurrencyViewModel price;
        private CurrencyViewModel shortage;
        private bool showCoins;
        private bool showGold;

        [Inject]
        public IWallet Wallet
        {
            get { return wallet; }
            set
            {
                // Skipping equal values keeps PropertyChanged from firing on repeated injection of
                // the same instance.
                if (Equals(wallet, value)) return;
                wallet = value;
                OnPropertyChanged("Wallet");
            }
        }
        
        [Inject]
        public UiBuilder UiBuilder
        {
            get { return uiBuilder; }
            set
            {
                if (Equals(uiBuilder, value)) return;
                uiBuilder = value;
                OnPropertyChanged("UiBuilder");
            }
        }
        
        [UnityWeld.Binding.Binding]
        public CurrencyViewModel Price
        {
            get { return price; }
            private set
            {
                if (Equals(price, value)) return;
                price = value;
                OnPropertyChanged("Price");
            }
        }

        [UnityWeld.Binding.Binding]
        public CurrencyViewModel Shortage
        {
            get { return shortage; }
            private set
            {
                if (Equals(shortage, value)) return;
                shortage = value;
                OnPropertyChanged("Shortage");
            }
        }
        
        [UnityWeld.Binding.Binding]
        public bool ShowCoins
        {
            get { return showCoins; }
            private set
            {
                if (showCoins == value) return;
                showCoins = value;
                OnPropertyChanged("ShowCoins");
            }
        }

        [UnityWeld.Binding.Binding]
        public bool ShowGold
        {
            get { return showGold; }
            private set
            {
                if (showGold == value) return;
                showGold = value;
                OnPropertyChanged("ShowGold");
            }
        }

        protected override NotEnoughCurrencyWindowOptions DefaultOptions
        {
            get { return new NotEnoughCurrencyWindowOptions(); }
        }

        public override bool CloseOnBackgroundClick
        {
            get { return true; }
        }

        protected override void Awake()
        {
            base.Awake();

            // Gives bindings non-null values before Prepare fills them from the options.
            Price = CurrencyViewModel.Default;
            Shortage = CurrencyViewModel.Default;
        }

        protected override void Prepare()
        {
            Price = new CurrencyViewModel(Options.Price);
            Shortage = new CurrencyViewModel(Options.Shortage);

            // ShowCoins follows Gems pricing and ShowGold follows Gold pricing; for any other
            // currency type both stay false.
            ShowCoins = Options.Price.Type == CurrencyType.Gems;
            ShowGold = Options.Price.Type == CurrencyType.Gold;
        }

        [UsedImplicitly]
        [UnityWeld.Binding.Binding]
        public void TryBuy()
        {
            // Options.BuySuccessful must be set, because both this method and BeforeClosing
            // complete it.
            if (Wallet.CanSpend(Options.Price))
            {
                Wallet.Spend(Options.Price, Options.Info);
                // The result is set to true before Close, so the later TrySetResult(false) in
                // BeforeClosing has no effect, since a TaskCompletionSource keeps its first
                // result.
                Options.BuySuccessful.TrySetResult(true);
                Close();
            }
            else
            {
                // This branch does not close or complete the source, so the player can still close
                // the window or try again.
                uiBuilder.CreateWindowWithOptions<InfoPopUp>(new InfoPopUpOptions
                {
                    Text = L10n.Localize("popUpErrorNotEnoughGems")
                });
            }
        }

        protected override void BeforeClosing()
        {
            // Completes with false when the window closes without a successful purchase.
            Options.BuySuccessful.TrySetResult(false);
        }
        
        [field: System.NonSerialized] public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps the null check valid even if the last
            // subscriber detaches before the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler == null)
                return;
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
