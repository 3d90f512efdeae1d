/*
 * A settings window that data-binds its audio toggles, version label and session id, and routes
 * its buttons to external links, store restore and support requests. Every bindable property
 * raises PropertyChanged through OnPropertyChanged so bound views refresh. The string setters and
 * toggle setters return early when the value is unchanged, so no notification fires. MusicEnabled
 * and SoundsEnabled hold no state of their own: they read and write the injected ISounds. Start
 * fills the labels and then reassigns Sounds, which pushes the first values of both toggles to the
 * bindings.
 */
using System.ComponentModel;
using Fenradex.Localization.Views;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.Shared.Core;
using GalraLio.Shared.Sounds;
using GalraLio.Shared.Support;
using GalraLio.Utils;
using LanvoVel.FrameClient.Shared.Utils;
using LanvoVel.Player.Saves;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    [WindowMeta("SettingsWindow")]
    [Binding]
    public class SettingsWindow : LanvoVel.Shared.Ui.Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Sounds; the two audio toggles read through it, so they report false
        /// while it is null.
        /// </summary>
        private ISounds sounds;
        private LocalizationSwitchPanel localizationSwitchPanel;
        private string version;
        private string id;

        [Inject]
        public ContactSupportRequest ContactSupportRequest { get; set; }

        [Inject]
        public AppSettings AppSettings { get; set; }

        [Inject]
        public SessionData Session { get; set; }

        [Inject]
        public ISounds Sounds
        {
            get => sounds;
            // Assigning the service also changes what MusicEnabled and SoundsEnabled return, so
            // all three names are notified.
            set
            {
                sounds = value;
                OnPropertyChanged(nameof(MusicEnabled));
                OnPropertyChanged(nameof(SoundsEnabled));
                OnPropertyChanged(nameof(Sounds));
            }
        }

        [Inject]
        public ReloadGameCompletely ReloadGameCompletely { get; set; }

        [Inject]
        public GalraLio.Core.Shop.Store.IInAppStore Store { private get; set; }

        [Binding]
        public string Version
        {
            get => version;
            private set
            {
                // Skipping equal values avoids raising a change notification when the same text is
                // set twice.
                if (string.Equals(version, value))
                {
                    return;
                }

                version = value;
                OnPropertyChanged(nameof(Version));
            }
        }

        [Binding]
        public string Id
        {
            get => id;
            private set
            {
                if (string.Equals(id, value))
                {
                    return;
                }

                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        [Binding]
        public bool MusicEnabled
        {
            // With no sound service, the toggle reads as off.
            get => Sounds?.MusicEnabled ?? false;
            set
            {
                if (MusicEnabled == value)
                {
                    return;
                }

                // Writes go straight to the sound service; the notification afterwards tells the
                // binding that the value it just set has been accepted.
                Sounds.MusicEnabled = value;
                OnPropertyChanged(nameof(MusicEnabled));
            }
        }

        [Binding]
        public bool SoundsEnabled
        {
            get => Sounds?.SoundsEnabled ?? false;
            set
            {
                if (SoundsEnabled == value)
                {
                    return;
                }

                Sounds.SoundsEnabled = value;
                OnPropertyChanged(nameof(SoundsEnabled));
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Cached once in Awake; it may be absent, which BackOrClose checks before using it.
            localizationSwitchPanel = GetComponentInChildren<LocalizationSwitchPanel>();
        }

        protected override void Start()
        {
            base.Start();

            // Prefixes the app version, so a version of 1.4.0 becomes "v1.4.0".
            Version = $"v{Application.version}";
            Id = Session.Id;
            // Assigning the property to itself runs its setter, which raises notifications for
            // both audio toggles once the injected value is present.
            Sounds = Sounds; // Initialize bindings.
        }

        [Binding]
        public void BackOrClose()
        {
            // Unity's bool conversion treats a missing or destroyed panel as false, so a back
            // press first hides an open localization tab and only closes the window when no tab is
            // open.
            if (localizationSwitchPanel && localizationSwitchPanel.LocalizationTabShown)
            {
                localizationSwitchPanel.HideLocalizations();
            }
            else
            {
                Close();
            }
        }

        public override void OnBackPressed()
        {
            BackOrClose();
        }

        [Binding]
        public async void OpenFacebookPage()
        {
            // The window stays open until the open call finishes, then closes.
            await AppOrWebsiteOpener.Facebook(AppSettings.Data.FacebookId).OpenAsync();
            Close();
        }

        [Binding]
        public void RestoreInApp()
        {
            Store.Restore();
        }

        [Binding]
        public void ManageSubscription()
        {
            Application.OpenURL(AppSettings.Data.AndroidSubscriptionManager);
        }

        public void ContactSupport()
        {
            // The topic and greeting come from the Unity player settings; a product named Miner
            // gives the topic "Miner improvements".
            string topic = $"{Application.productName} improvements";
            string message = $"Hello {Application.companyName}!\n\n";
            ContactSupportRequest.Dispatch(new SupportRequest
            {
                Message = message,
                Topic = topic,
                IncludeProfileId = true
            });
        }

        public void ShowTermsOfUse()
        {
            Application.OpenURL(AppSettings.Data.TermsOfUse);
        }

        public void ShowPrivacyPolicy()
        {
            Application.OpenURL(AppSettings.Data.PrivacyPolicy);
        }

        #region INotifyPropertyChanged Methods

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every bindable property funnels its change notifications through here.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
