/*
 * Bindable view model for one daily login day. It copies the reward's display values (length,
 * description, icon and background) and the item's claimed and active flags into properties. It
 * raises PropertyChanged only for values that actually change. A claim click is forwarded to the
 * callback given at construction. UpdateView can be called again to refresh after the item
 * changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Fenradex.DailyLogin;
using GalraLio.PowerMiners.DailyLogin.Rewards;
using GalraLio.Shared.Views.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.DailyLogin.Views
{
    [Binding]
    public sealed class DailyLoginItemViewModel : INotifyPropertyChanged
    {
        private float length;
        private string header;
        private string description;
        private Sprite icon;
        private string backgroundId;
        private bool isClaimed;
        private bool isActive;
        private DailyLoginItem dailyLoginItem;
        private readonly Action<DailyLoginItem> claimedAction;

        [Binding]
        public float Length
        {
            get => length;
            private set
            {
                // Each setter returns early on an equal value so bindings are not notified
                // needlessly; this float comparison is exact.
                if (length == value) return;
                length = value;
                OnPropertyChanged(nameof(Length));
            }
        }

        [Binding]
        public string Header
        {
            get => header;
            private set
            {
                if (string.Equals(header, value)) return;
                header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        [Binding]
        public string Description
        {
            get => description;
            private set
            {
                if (string.Equals(description, value)) return;
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        [Binding]
        public Sprite Icon
        {
            get => icon;
            private set
            {
                if (Equals(icon, value)) return;
                icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        [Binding]
        public string BackgroundId
        {
            get => backgroundId;
            private set
            {
                if (string.Equals(backgroundId, value)) return;
                backgroundId = value;
                OnPropertyChanged(nameof(BackgroundId));
            }
        }

        [Binding]
        public bool IsClaimed
        {
            get => isClaimed;
            private set
            {
                if (isClaimed == value) return;
                isClaimed = value;
                OnPropertyChanged(nameof(IsClaimed));
            }
        }

        [Binding]
        public bool IsActive
        {
            get => isActive;
            private set
            {
                if (isActive == value) return;
                isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }

        /// <summary>
        /// Internal handle to the model item; a change to it is announced under the name "item".
        /// </summary>
        internal DailyLoginItem item
        {
            get => dailyLoginItem;
            private set
            {
                if (Equals(dailyLoginItem, value)) return;
                dailyLoginItem = value;
                OnPropertyChanged(nameof(item));
            }
        }

        public DailyLoginItemViewModel(DailyLoginItem item, string header, Action<DailyLoginItem> claimed)
        {
            // The item must be set before UpdateView, which reads it.
            this.item = item;
            claimedAction = claimed;

            // The header comes from the caller and UpdateView never refreshes it.
            Header = header;

            UpdateView();
        }

        public void UpdateView()
        {
            // A reward that is not a BaseDailyLoginReward leaves every display property at its
            // current value, including the claimed and active flags.
            if (!(item.RewardTask.Reward is BaseDailyLoginReward reward)) return;

            Length = reward.Length;
            Description = reward.Description;
            // Throws if the icon asset has no entry for the reward's icon id.
            Icon = Icons.Get<DailyLoginIcons>().IconById(reward.IconId);
            BackgroundId = reward.BackgroundId;
            IsClaimed = item.IsClaimed;
            IsActive = item.IsActive;
        }

        [Binding]
        public void Claimed()
        {
            // With a null callback the click does nothing.
            claimedAction?.Invoke(item);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // Raised synchronously, once for each changed property.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
