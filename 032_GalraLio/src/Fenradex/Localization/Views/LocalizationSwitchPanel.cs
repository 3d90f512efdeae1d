/*
 * Binds a language menu for UnityWeld. The tab's visibility is a bound property that also switches
 * the tab object, and the language buttons call SwitchToLanguage with their index. SwitchTo closes
 * the tab first; only for a different language does it prepare L10n, notify CurrentLanguage
 * binders and dispatch the injected signal.
 */
using System.Collections.Generic;
using System.ComponentModel;
using GalraLio.Shared.Localization;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityWeld.Binding;

namespace Fenradex.Localization.Views
{
    /// <summary>
    /// Language tab of the settings window. It lists L10n.Languages; choosing one other than the
    /// current loads its texts and raises LocalizationSwitched, which reloads the game.
    /// </summary>
    [Binding]
    public class LocalizationSwitchPanel : View, INotifyPropertyChanged
    {
        [SerializeField]
        private GameObject localizationsTab;

        private bool localizationTabShown;

        [Inject]
        public LocalizationSwitched LocalizationSwitched { get; set; }

        [Binding]
        public bool LocalizationTabShown
        {
            get => localizationTabShown;
            private set
            {
                // Skipping unchanged values keeps repeated show or hide calls from raising
                // PropertyChanged again.
                if (localizationTabShown == value)
                    return;

                localizationTabShown = value;
                if (localizationsTab != null)
                    localizationsTab.SetActive(value);
                OnPropertyChanged(nameof(LocalizationTabShown));
            }
        }

        [Binding]
        public string CurrentLanguage => L10n.Current.ToString();

        public List<SystemLanguage> Languages => L10n.Languages;

        protected override void Start()
        {
            base.Start();
            // The tab object is synced with the field at start, because the setter returns early
            // on an unchanged value (false at start) and would never hide it.
            if (localizationsTab != null)
                localizationsTab.SetActive(localizationTabShown);
        }

        [Binding]
        public void ShowLocalizations() => LocalizationTabShown = true;

        [Binding]
        public void HideLocalizations() => LocalizationTabShown = false;

        /// <summary>
        /// Index into Languages, as the tab's buttons are laid out.
        /// </summary>
        [Binding]
        public void SwitchToLanguage(int index)
        {
            List<SystemLanguage> languages = Languages;
            // An out-of-range index, such as -1 or a button past the offered list, is logged and
            // ignored.
            if (index < 0 || index >= languages.Count)
            {
                Debug.LogError($"There is no language number {index}, {languages.Count} are offered.");
                return;
            }

            SwitchTo(languages[index]);
        }

        public void SwitchTo(SystemLanguage language)
        {
            // The tab closes even when the current language is picked again.
            HideLocalizations();

            if (language == L10n.Current)
                return;

            L10n.Prepare(language);
            OnPropertyChanged(nameof(CurrentLanguage));
            // The signal goes out last, after L10n holds the new language and the binders have
            // been told.
            LocalizationSwitched.Dispatch();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
