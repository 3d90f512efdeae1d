/*
 * The town window, which holds two tabs: one for buildings and one for boosters. Only one tab
 * panel exists at a time, held in CurrentPanel, and the header, coin and buck bindings read from
 * it. Prepare picks the first tab from the options. The toggle group, or a bound SwitchPanels
 * call, then swaps tabs. Each swap cleans up the old panel, injects the new one and prepares it.
 * When the window closes, it activates any pending building bonuses and announces them in a
 * pop-up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Fenradex.Analytics;
using Fenradex.Utils;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using GalraLio.MyGym.View.Actions;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Localization;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityWeld;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    [Binding]
    public class TownWindow : Window<TownWindowOptions>, INotifyPropertyChanged
    {
        [NotNull, Inject]
        public IInjectionBinder Binder { get; set; }

        [NotNull, Inject]
        public ITownsManager TownsManager { get; set; }

        [NotNull, Inject]
        public UiBuilder UiBuilder { get; set; }
        
        [NotNull, Inject]
        public IAnalytics Analytics { private get; set; }
        

        [NotNull, SerializeField] private ToggleGroupWithEvents toggles;

        /// <summary>
        /// This starts as a do-nothing panel, so the first CleanUp call and the derived bindings
        /// have an object to read.
        /// </summary>
        private TownWindowPanel _currentPanel = new NullTownWindowPanel();
        [Binding]
        public TownWindowPanel CurrentPanel
        {
            get { return _currentPanel; }
            private set
            {
                if (Equals(_currentPanel, value))
                    return;
                _currentPanel = value;
                // ShouldShowCoins, ShouldShowBucks and WindowHeader all derive from the panel, so
                // each is announced on every panel change.
                OnPropertyChanged("ShouldShowCoins");
                OnPropertyChanged("ShouldShowBucks");
                OnPropertyChanged("WindowHeader");
                OnPropertyChanged("CurrentPanel");
            }
        }
        
        [Binding]
        public bool ShouldShowCoins => CurrentPanel.ShowCoins;
        [Binding]
        public bool ShouldShowBucks => CurrentPanel.ShowBucks;
        [Binding]
        public string WindowHeader => CurrentPanel.HeaderKey.Localize();

        private bool _isShowingBuildings;

        [Binding]
        public bool IsShowingBuildings
        {
            get { return _isShowingBuildings; }
            private set
            {
                if (_isShowingBuildings == value)
                    return;
                _isShowingBuildings = value;
                OnPropertyChanged("CurrentToggleIndex");
                OnPropertyChanged("IsShowingBuildings");
            }
        }

        protected override TownWindowOptions DefaultOptions => new TownWindowOptions();

        /// <summary>
        /// The index is 0 for boosters and 1 for buildings, which matches the index Prepare gives
        /// the toggle group.
        /// </summary>
        private int CurrentToggleIndex
        {
            get
            {
                if (!IsShowingBuildings)
                    return 0;
                return 1;
            }
        }

        protected override void Prepare()
        {
            // IsShowingBuildings is set to the opposite of the request, because ShowPanel builds
            // from the old value and then flips it. With ShowBuilding true: the flag becomes
            // false, ShowPanel creates the buildings panel, and the flag flips to true.
            IsShowingBuildings = !Options.ShowBuilding;
            ShowPanel();
            // The toggle group is aligned to the panel actually shown. Its change callback then
            // sees a matching index and does not switch again.
            toggles.CurrentIndex = IsShowingBuildings ? 1 : 0;
            Analytics.TrackGameEvent("WindowOpened", "type", IsShowingBuildings ? "townBuildings" : "townBoosters");
        }

        private void ShowPanel()
        {
            // The outgoing panel is cleaned up first, so its event subscriptions end before the
            // replacement subscribes.
            CurrentPanel.CleanUp();
            TownWindowPanel newPanel;
            if (!IsShowingBuildings)
                newPanel = new TownBuildingsPanel();
            else
                newPanel = new TownBonusesPanel();
            // Injection comes before Prepare because panels read their injected services inside
            // Prepare.
            Binder.injector.Inject(newPanel);
            newPanel.Prepare();
            newPanel.CloseAction = Close;
            CurrentPanel = newPanel;
            // After the flip, the flag describes the panel just shown.
            IsShowingBuildings = !IsShowingBuildings;
        }

        [UsedImplicitly]
        public void OnToggleIndexChanged()
        {
            // This ignores the callback when the toggle already matches the shown panel, as
            // happens after Prepare sets the index in code.
            if (toggles.CurrentIndex == CurrentToggleIndex)
                return;
            SwitchPanels();
        }

        [Binding]
        public void SwitchPanels()
        {
            ShowPanel();
            // Logged after the switch, so it names the newly shown tab.
            Analytics.TrackGameEvent("TownSwitch", "type", IsShowingBuildings ? "Buildings" : "Boosters");
        }

        protected override void BeforeClosing()
        {
            base.BeforeClosing();
            // The current panel is cleaned up before the window closes, so its shop listener is
            // removed.
            CurrentPanel.CleanUp();
            var bonuses = new List<Bonus>();
            // Buildings without an active bonus item are skipped. A bonus is collected only when
            // ActivateIfNeeded reports that it activated.
            foreach (var building in TownsManager.GetCurrentTown().Buildings)
            {
                var item = building.ActiveBonusShopItem;
                if (item == null)
                    continue;
                if(item.ActivateIfNeeded())
                    bonuses.Add(item.Bonus);
            }
            // The pop-up opens only when at least one bonus activated, and it lists their names.
            if (bonuses.Any())
            {
                UiBuilder.CreateWindowWithOptions<BoosterActivationPopUp>(new BoosterActivationPopUpOptions
                {
                    Labels = bonuses.Select(bonus => bonus.Name()).ToList()
                });
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
