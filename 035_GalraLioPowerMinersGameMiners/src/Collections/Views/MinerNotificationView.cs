/*
 * A data-bound view for the miner-collected notification. It fills Text with a localized message
 * naming the miner and opens the collection window when clicked.
 */
using System.ComponentModel;
using GalraLio.PowerMiners.Views.Ui.TopNotifications;
using GalraLio.Shared.Localization;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    [Binding]
    public class MinerNotificationView : NotificationView<MinerCollectedNotification>, INotifyPropertyChanged
    {
        [Binding]
        public string Text
        {
            get => _text;
            private set
            {
                // Setting the same text again returns early and raises no PropertyChanged, so
                // bindings are not refreshed needlessly.
                if (string.Equals(_text, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        private string _text;

        protected override void InitInternalWith(MinerCollectedNotification notification)
        {
            // The miner name is passed as the argument to the "notificationMinerCollected"
            // localization key.
            Text = L10n.Localize("notificationMinerCollected", notification.MinerName);
        }

        protected override void OnClick()
        {
            TryOpenWindow<CollectionWindow>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (null != handler) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
