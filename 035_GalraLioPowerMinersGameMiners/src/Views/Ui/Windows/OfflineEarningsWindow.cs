/*
 * Copies the options into bindable values on Prepare, and again on Refresh while the window stays
 * open. The wallet is credited in BeforeClosing, so Collect, a background click or any other close
 * all pay out.
 */
using System;
using System.ComponentModel;
using Fenradex.Localization;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    /// <summary>
    /// Shows what the mine earned while the player was away; the earnings go to the wallet when the
    /// window closes, whichever way it is closed.
    /// </summary>
    [WindowMeta("OfflineEarningsWindow")]
    [Binding]
    public class OfflineEarningsWindow : Window<OfflineEarningsWindowOptions>, INotifyPropertyChanged
    {
        [Inject] public IWallet Wallet { get; set; }

        /// <summary>
        /// Never reset, so a window instance credits the wallet at most once, even if BeforeClosing
        /// runs again or Refresh follows a close.
        /// </summary>
        private bool collected;

        [Binding]
        public Amount Earned { get; private set; }

        [Binding]
        public string OfflineTime { get; private set; }

        [Binding]
        public int ExtraProductivity { get; private set; }

        public override bool CloseOnBackgroundClick => true;

        protected override OfflineEarningsWindowOptions DefaultOptions => new OfflineEarningsWindowOptions();

        protected override void Prepare()
        {
            // With no currency given, the window shows 0.
            Earned = Options.Earned?.Amount ?? 0;
            OfflineTime = Options.OfflineTime.ToReadableFormat();
            ExtraProductivity = Options.ExtraProductivity;
            // An empty property name tells the bindings that all three values changed.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Takes the newer earnings while the window is still open.
        /// </summary>
        public void Refresh(OfflineEarningsWindowOptions options)
        {
            // Refresh replaces the options before Prepare reads them; the later Options.Earned is
            // the one credited on close.
            SetOptions(options);
            Prepare();
        }

        [Binding]
        public void Collect() => Close();

        protected override void BeforeClosing()
        {
            base.BeforeClosing();
            // With no currency nothing is added and collected stays false.
            if (collected || Options.Earned == null)
                return;

            // Set before Wallet.Add, so an Add that throws is not retried by a later close.
            collected = true;
            Wallet.Add(Options.Earned, "offlineEarnings");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
