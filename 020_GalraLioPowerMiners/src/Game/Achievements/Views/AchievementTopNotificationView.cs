/*
 * Top notification view for achievement events. It wraps the notification's achievement in a
 * bindable view model and opens the achievement window when clicked. The model's claim callback is
 * empty, so calling Claimed from this view dispatches no claim.
 */
using System;
using System.ComponentModel;
using GalraLio.PowerMiners.Views.Ui.TopNotifications;
using LanvoVel.Shared.Ui.Windows;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Achievements.Views
{
    [Binding]
    [WindowMeta("AchievementNotificationWindow")]
    public class AchievementTopNotificationView : NotificationView<AchievementTopNotification>, INotifyPropertyChanged
    {
        /// <summary>
        /// Placeholder model so bindings have a target before InitInternalWith runs.
        /// </summary>
        private AchievementItemViewModel _achievementItemViewModel = new AchievementItemViewModel(null, null);

        [Binding]
        public AchievementItemViewModel AchievementItemViewModel
        {
            get => _achievementItemViewModel;
            set
            {
                if (Equals(_achievementItemViewModel, value))
                    return;
                
                _achievementItemViewModel = value;
                // Lets the bound UI switch to the new model.
                OnPropertyChanged(nameof(AchievementItemViewModel));
            }
        }
        
        protected override void InitInternalWith(AchievementTopNotification notification)
        {
            // A new model is built for each notification, so the setter always raises a change.
            AchievementItemViewModel = new AchievementItemViewModel(notification.Achievement, model =>
            {
            });
        }

        /// <summary>
        /// Tapping the notification opens the full achievement list.
        /// </summary>
        protected override void OnClick()
        {
            TryOpenWindow<AchievementWindow>();
        }
        
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
