/*
 * Daily login window that lays out the current page of login days in rows and claims the next
 * reward on request. On Start, it reads whether the next reward is available into CanClose. It
 * then takes the page of items that follows the claimed ones and packs them into lines by each
 * reward's Length. Every day entry calls GiveReward, which awaits the daily login service and then
 * closes the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Fenradex.DailyLogin;
using strange.extensions.injector.api;
using GalraLio.PowerMiners.DailyLogin.Configs;
using GalraLio.PowerMiners.DailyLogin.Rewards;
using GalraLio.Shared.Localization;
using LanvoVel.Shared.Ui;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.DailyLogin.Views
{
    [Binding]
    public sealed class DailyLoginWindow : Window, INotifyPropertyChanged
    {
        [Inject]
        public IDailyLogin DailyLogin
        {
            private get;
            // ReSharper disable once UnusedAutoPropertyAccessor.Local
            set;
        }

        [Inject]
        public DailyLoginConfig Config
        {
            private get;
            // ReSharper disable once UnusedAutoPropertyAccessor.Local
            set;
        }

        [Binding]
        public ObservableList<DailyLoginLineViewModel> Items
        {
            get => _items;
            private set
            {
                if (Equals(_items, value))
                    return;

                _items = value;
                OnPropertyChanged();
            }
        }

        [Binding]
        public bool CanClose
        {
            get => _canClose;
            private set
            {
                if (_canClose == value)
                    return;

                _canClose = value;
                OnPropertyChanged();
            }
        }

        protected override void Start()
        {
            base.Start();

            // CanClose is read once here and is not updated while the window stays open.
            CanClose = DailyLogin.IsNextRewardAvailable;
            InitItems(Config.General.ItemsCount, Config.General.ItemsCountPerLine);
        }

        [Binding]
        public async void GiveReward()
        {
            await DailyLogin.GiveReward();

            Close();
        }

        private void InitItems(int itemsCount, int itemsCountPerLine)
        {
            // Integer division picks the page: with 7 items per page and 9 claimed, dayIndex is 1,
            // so items 8 to 14 are shown, labelled as days 1 to 7.
            int dayIndex = DailyLogin.Items.Count(t => t.IsClaimed) / itemsCount;
            List<DailyLoginItem> loginItemsToShow = DailyLogin.Items.Skip(dayIndex * itemsCount).Take(itemsCount).ToList();

            if (!loginItemsToShow.Any())
                return;

            List<TempDailyLoginItem> itemsInLine = new List<TempDailyLoginItem>();

            void AddLineAndClear()
            {
                // Every entry gets the same callback, so tapping any day claims the next reward
                // rather than that specific day.
                Items.Add(new DailyLoginLineViewModel(itemsInLine.Select(t => new DailyLoginItemViewModel(t.DailyLoginItem, L10n.Localize("labelDailyLoginDay", t.Day), d => GiveReward()))));
                itemsInLine.Clear();
            }

            for (int index = 0, count = loginItemsToShow.Count; index < count; index++)
            {
                DailyLoginItem item = loginItemsToShow[index];
                if (item.RewardTask.Reward is BaseDailyLoginReward reward)
                {
                    // A line is closed before an item that would overflow it. With 4 slots per
                    // line and lengths 1, 1, 2, 1, the first three fill 4 slots and the last
                    // starts a new line. Items whose reward is not a BaseDailyLoginReward are
                    // skipped.
                    if (itemsInLine.Sum(t => t.Length) + reward.Length > itemsCountPerLine)
                        AddLineAndClear();

                    itemsInLine.Add(new TempDailyLoginItem
                                    {
                                        DailyLoginItem = item,
                                        Day = index + 1,
                                        Length = reward.Length,
                                    });
                }
            }

            // This flushes the last, possibly partial, line. If no item had a
            // BaseDailyLoginReward, it adds a line with no entries.
            AddLineAndClear();
        }

        private ObservableList<DailyLoginLineViewModel> _items = new ObservableList<DailyLoginLineViewModel>();
        private bool _canClose;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private struct TempDailyLoginItem
        {
            public DailyLoginItem DailyLoginItem
            {
                get;
                set;
            }

            public int Day
            {
                get;
                set;
            }

            public int Length
            {
                get;
                set;
            }
        }
    }
}
