/*
 * Displays the offline earnings of one mine, chosen by MineIndex, as idle-coin text and as a
 * bindable Amount for UnityWeld bindings. Every injected and bound property raises PropertyChanged
 * only when its value actually changes. After game start it subscribes to town loads and resolves
 * the mine. When autoRefresh is on it also starts a periodic refresh through the injected
 * coroutine provider, and it refreshes once. Refresh does nothing until both the calculator and
 * the mine are available.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Fenradex.Game.Flow;
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;
using LanvoVel.Shared.Strange;
using UnityEngine;
using UnityWeld.Binding;
using strange.extensions.mediation.impl;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Components
{
    [Binding]
    public class TownEarningsIndicator : View, INotifyPropertyChanged
    {
        [Inject]
        public IOfflineEarningsCalculator OfflineEarningsCalculator
        {
            get { return offlineEarningsCalculator; }
            set
            {
                // Skipping equal values keeps bindings from reacting to re-injection of the same
                // instance; the other injected setters follow the same pattern.
                if (Equals(offlineEarningsCalculator, value))
                    return;

                offlineEarningsCalculator = value;
                OnPropertyChanged(nameof(OfflineEarningsCalculator));
            }
        }

        [Inject]
        public ICoroutineProvider Coroutiner
        {
            get { return coroutineProvider; }
            set
            {
                if (Equals(coroutineProvider, value))
                    return;

                coroutineProvider = value;
                OnPropertyChanged(nameof(Coroutiner));
            }
        }

        [Inject]
        public IMinesManager MinesManager
        {
            get { return minesManager; }
            set
            {
                if (Equals(minesManager, value))
                    return;

                minesManager = value;
                OnPropertyChanged(nameof(MinesManager));
            }
        }

        [Inject]
        public GameStartedAwaiter GameStartedAwaiter
        {
            get { return gameStartedAwaiter; }
            set
            {
                if (Equals(gameStartedAwaiter, value))
                    return;

                gameStartedAwaiter = value;
                OnPropertyChanged(nameof(GameStartedAwaiter));
            }
        }

        [Inject]
        public TownLoaded TownLoaded
        {
            get { return townLoaded; }
            set
            {
                if (Equals(townLoaded, value))
                    return;

                townLoaded = value;
                OnPropertyChanged(nameof(TownLoaded));
            }
        }


        [Binding]
        public string Value
        {
            get { return value; }
            private set
            {
                // Ordinal comparison, so only an exact character match counts as unchanged.
                if (string.Equals(this.value, value, StringComparison.Ordinal))
                    return;

                this.value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        [Binding]
        public Amount Amount
        {
            get { return amount; }
            private set
            {
                // Uses Amount's default equality, so a recalculated but equal amount raises no
                // notification.
                if (EqualityComparer<Amount>.Default.Equals(this.amount, value))
                    return;

                amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }

        public int MineIndex
        {
            get { return mineIndex; }
            set
            {
                if (mineIndex == value)
                {
                    return;
                }

                mineIndex = value;
                OnPropertyChanged(nameof(MineIndex));
                // Changing the index before MinesManager is injected only stores it; Start
                // resolves the mine later from the stored index.
                if (MinesManager != null)
                {
                    mine = MinesManager.GetMineById(MineIndex);
                }
            }
        }

       #region Field

        /// <summary>
        /// Starts empty rather than null, so bindings read a string before the first refresh.
        /// </summary>
        string value = "";

        [SerializeField]
        private int mineIndex;

        /// <summary>
        /// Seconds between automatic refreshes; the default of 2 gives one recalculation every two
        /// seconds.
        /// </summary>
        [SerializeField] float refreshRate = 2;

        /// <summary>
        /// Resolved from MineIndex; stays null when no mine has that id, which turns Refresh into a
        /// no-op.
        /// </summary>
        Mine mine = null;

        /// <summary>
        /// When false, neither the periodic routine nor town loads trigger a refresh. Only the
        /// first refresh at game start and explicit calls to the bound Refresh run.
        /// </summary>
        [SerializeField] bool autoRefresh = true;

        private IOfflineEarningsCalculator offlineEarningsCalculator;

        private ICoroutineProvider coroutineProvider;

        private IMinesManager minesManager;

        private GameStartedAwaiter gameStartedAwaiter;

        private TownLoaded townLoaded;

        private Amount amount;

       #endregion

        protected override void Start()
        {
            base.Start();
            GameStartedAwaiter.OnGameStarted(
            () =>
            {  
                TownLoaded.AddListener(OnTownLoaded);
                mine = MinesManager.GetMineById(MineIndex);
                if (autoRefresh)
                {
                    // Started through the injected provider rather than this view's own
                    // StartCoroutine.
                    Coroutiner.StartCoroutine(RefreshRoutine());
                }
                Refresh();
            });
        }

        private void OnTownLoaded(Town town)
        {
            if (autoRefresh)
            {
                Refresh();
            }
        }

        IEnumerator RefreshRoutine()
        {
            // Looks the mine up again if it is still missing; if it cannot be found, the routine
            // ends and no periodic refresh happens.
            if (mine == null)
            {
                mine = MinesManager.GetMineById(MineIndex);
                if (mine == null)
                {
                    yield break;
                }
            }

            // Loops for the whole play session, or until this view is destroyed.
            while (Application.isPlaying && this != null)
            {
                Refresh();
                yield return new WaitForSeconds(refreshRate);
            }
        }

        [Binding]
        public void Refresh()
        {
            if (OfflineEarningsCalculator == null || mine == null)
            {
                return;
            }
            // The amount is stored first so Value is formatted from the freshly calculated result;
            // only its idle-coin part reaches the text.
            Amount = OfflineEarningsCalculator.CalculateOfflineEarningsFor(mine);
            Value = Amount.Of(CurrencyType.IdleCoins).AsText(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            TownLoaded?.RemoveListener(OnTownLoaded);
        }
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from causing a null reference.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion


    }
}
