/*
 * Window that shows a single reward's description and icon through data binding, taking both
 * values from its options when it is prepared. Each setter raises PropertyChanged only when the
 * value really changes, so bound views refresh only then. The closing callback from the options
 * runs as the window begins to close.
 */
using System;
using System.ComponentModel;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.DailyLogin.Rewards.View {

    [Binding]
    public sealed class DailyLoginRewardWindow : Window<DailyLoginRewardWindowOptions>, INotifyPropertyChanged {
        
        private string description;
        private Sprite icon;
        private System.Action beforeClosing;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        [Binding]
        public string Description {
            get => description;
            private set {
                // The comparison is ordinal, so text that differs only in letter case still counts
                // as new and updates the view.
                if (string.Equals(description, value, StringComparison.Ordinal)) {
                    return;
                }
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        
        [Binding]
        public Sprite Icon {
            get => icon;
            private set {
                if (Equals(icon, value)) {
                    return;
                }
                icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }
        
        public override bool CloseOnBackgroundClick => true;

        protected override DailyLoginRewardWindowOptions DefaultOptions => new DailyLoginRewardWindowOptions();

        protected override void Prepare() {
            Description = Options.Description;
            Icon = Options.Icon;
            // The callback is kept in a field and invoked in BeforeClosing after the base closing
            // step has run.
            beforeClosing = Options.BeforeClosing;
        }
        
        protected override void BeforeClosing() {
            base.BeforeClosing();
            // The null-conditional call lets options without a callback close normally.
            beforeClosing?.Invoke();
        }

        public void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Values that Prepare copies into the window.
    /// </summary>
    public sealed class DailyLoginRewardWindowOptions : IWindowOptions {
        public string Description { get; set; }
        public Sprite Icon { get; set; }
        public System.Action BeforeClosing { get; set; }
    }
}
