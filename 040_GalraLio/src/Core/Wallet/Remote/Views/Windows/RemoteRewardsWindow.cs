/*
 * A bindable window that shows a message and the list of currencies in a remote reward. Prepare
 * fills the message and list from the options. BeforeClosing runs the options' callback, which
 * TryGiveRemoteRewardsCommand uses to accept the reward and grant it.
 */
using System.ComponentModel;
using System.Linq;
using GalraLio.Core.Wallet.Views;
using GalraLio.Shared.Localization;
using GalraLio.Utils;
using UnityWeld.Binding;


namespace GalraLio.Core.Wallet.Remote.Views.Windows
{
    [UnityWeld.Binding.Binding]
    public class RemoteRewardsWindow : LanvoVel.Shared.Ui.Window<RemoteRewardsWindowOptions>, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty string so the first real message counts as a change and raises a
        /// notification.
        /// </summary>
        private string message = "";
        private ObservableList<CurrencyViewModel> currencies = new ObservableList<CurrencyViewModel>();
        
        [UnityWeld.Binding.Binding]
        public string Message
        {
            get => message;
            private set
            {
                // Unchanged values raise no notification, which avoids needless binding updates.
                if (string.Equals(message, value))
                {
                    return;
                }
                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }
        
        [UnityWeld.Binding.Binding]
        public ObservableList<CurrencyViewModel> Currencies
        {
            get => currencies;
            private set
            {
                if (Equals(currencies, value))
                {
                    return;
                }
                currencies = value;
                OnPropertyChanged(nameof(Currencies));
            }
        }

        protected override RemoteRewardsWindowOptions DefaultOptions => new RemoteRewardsWindowOptions();

        protected override void Prepare()
        {
            // An empty or missing message falls back to the localized default text.
            if (string.IsNullOrEmpty(Options.Message))
            {
                Message = L10n.Localize("windowRemoteRewardsMessage");
            }
            else
            {
                Message = Options.Message;
            }

            // Appends to the existing observable list rather than replacing it, so the setter is
            // not used and the list raises its own change events.
            Currencies.AddRange(Options.Rewards.Select(reward => new CurrencyViewModel(reward.Amount.Of(reward.CurrencyType))));
        }

        protected override void BeforeClosing()
        {
            base.BeforeClosing();
            
            // Runs after the base closing logic; this callback is where the reward is actually
            // granted.
            Options.ClosingCallback?.Invoke();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raised by the setters so UnityWeld bindings refresh the bound views.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
