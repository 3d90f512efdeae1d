/*
 * Fills the bindable text and icon from the options when the window is prepared, and closes on Ok
 * or on a background click.
 */
using System.ComponentModel;
using GalraLio.Shared.Localization;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    /// <summary>
    /// Pop-up announcing something new the player got, with its icon and a localized text.
    /// </summary>
    [WindowMeta("NewUpgradePopUp")]
    [Binding]
    public class NewUpgradePopUp : Window<NewUpgradePopUpOptions>, INotifyPropertyChanged
    {
        [Binding]
        public string Text { get; private set; }

        [Binding]
        public Sprite Icon { get; private set; }

        public override bool IsPopup => true;
        public override bool CloseOnBackgroundClick => true;

        protected override NewUpgradePopUpOptions DefaultOptions => new NewUpgradePopUpOptions();

        protected override void Prepare()
        {
            // A null Text is localized as an empty key instead of being passed on as null.
            Text = L10n.Localize(Options.Text ?? string.Empty);
            Icon = Options.Icon;
            // Both notifications follow both assignments, so a binding never reads one new value
            // beside one stale value.
            OnPropertyChanged(nameof(Text));
            OnPropertyChanged(nameof(Icon));
        }

        [Binding]
        public void Ok() => Close();

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
