/*
 * Feeds a mine's double-income status to UnityWeld bindings. Boosted tells whether the bonus is
 * active on the mine at MineIndex, and TimeLeft formats the remaining time of that bonus. The
 * injected setters and the MineIndex setter raise PropertyChanged for TimeLeft, so bound text is
 * read again. Start does a first Refresh and then listens for DoubleIncomeStatusChanged. It
 * refreshes only for the mine whose Index equals MineIndex, and OnDestroy removes the listener.
 */
using System;
using System.ComponentModel;
using Fenradex.Localization;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.DoubleIncome
{
    [Binding]
    public class DoubleIncomeStatusView : strange.extensions.mediation.impl.View, INotifyPropertyChanged
    {
        private IDoubleIncomeProvider doubleIncomeProvider;

        [Inject]
        public IDoubleIncomeProvider DoubleIncomeProvider
        {
            get
            {
                return doubleIncomeProvider;
            }
            set
            {
                // Injecting the same provider again raises no notifications.
                if (object.Equals(doubleIncomeProvider, value))
                {
                    return;
                }

                doubleIncomeProvider = value;

                // TimeLeft is computed from this provider, so bindings must read it again.
                OnPropertyChanged(nameof(TimeLeft));
                OnPropertyChanged(nameof(DoubleIncomeProvider));
            }
        }

        private DoubleIncomeStatusChanged doubleIncomeStatusChanged;
        [Inject]
        public DoubleIncomeStatusChanged DoubleIncomeStatusChanged
        {
            get
            {
                return doubleIncomeStatusChanged;
            }
            set
            {
                if (object.Equals(doubleIncomeStatusChanged, value))
                {
                    return;
                }

                doubleIncomeStatusChanged = value;

                OnPropertyChanged(nameof(DoubleIncomeStatusChanged));
            }
        }

        private IMinesManager minesManager;

        [Inject]
        public IMinesManager MinesManager
        {
            get
            {
                return minesManager;
            }
            set
            {
                if (object.Equals(minesManager, value))
                {
                    return;
                }

                minesManager = value;

                OnPropertyChanged(nameof(TimeLeft));
                OnPropertyChanged(nameof(MinesManager));
            }
        }

        /// <summary>
        /// Only Refresh sets this, so it changes when Start runs or when a status signal arrives
        /// for this mine.
        /// </summary>
        private bool boosted;
        [Binding]
        public bool Boosted
        {
            get
            {
                return boosted;
            }
            private set
            {
                if (boosted == value)
                {
                    return;
                }

                boosted = value;

                OnPropertyChanged(nameof(Boosted));
            }
        }

        [Binding]
        public string TimeLeft
        {
            get
            {
                // Either dependency may still be unset while injection runs, because each setter
                // already notifies TimeLeft.
                if (DoubleIncomeProvider == null || MinesManager == null)
                {
                    return "";
                }
                var doubleIncomeState = DoubleIncomeProvider.GetStateAt(MinesManager.GetMineById(MineIndex));
                if (!doubleIncomeState.IsActive)
                {
                    return "";
                }

                // An active state with a null TimeLeft also gives an empty string.
                return doubleIncomeState.TimeLeft?.ToReadableFormat(true, false) ?? "";
            }
        }

        private int mineIndex;

        /// <summary>
        /// The same value is passed to GetMineById and compared with Mine.Index on signals, so both
        /// must use one numbering.
        /// </summary>
        public int MineIndex
        {
            get
            {
                return mineIndex;
            }
            set
            {
                if (mineIndex == value)
                {
                    return;
                }

                mineIndex = value;

                OnPropertyChanged(nameof(TimeLeft));
                OnPropertyChanged(nameof(MineIndex));
            }
        }

        protected override void Start()
        {
            base.Start();
            // Refresh runs before subscribing, so Boosted matches the current state even if no
            // signal ever arrives.
            Refresh();
            DoubleIncomeStatusChanged.AddListener(OnDoubleIncomeStatusChanged);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The null check covers a view destroyed before injection.
            DoubleIncomeStatusChanged?.RemoveListener(OnDoubleIncomeStatusChanged);
        }

        private void Refresh()
        {
            // Unlike TimeLeft, this does not check for null and needs both dependencies injected.
            var state = DoubleIncomeProvider.GetStateAt(MinesManager.GetMineById(MineIndex));
            Boosted = state.IsActive;
            // TimeLeft has no backing field or setter, so it is notified by hand every time.
            OnPropertyChanged(nameof(TimeLeft));
        }

        private void OnDoubleIncomeStatusChanged(Mine mine, bool status)
        {
            // Signals for any other mine are ignored.
            if (mine.Index == MineIndex)
            {
                Refresh();
            }
        }

        [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so a subscriber removed between the check and the call
            // cannot leave a null to invoke.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
