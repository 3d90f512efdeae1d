/*
 * Exposes the starter pack to UnityWeld bindings: price, a doubled old price, gem and gold
 * amounts, time left and visibility. Refresh copies the pack and its availability from the
 * provider. The StarterPack setter then raises change notifications for every derived binding so
 * the UI re-reads them. Refresh runs on carousel switches and on pack deactivation after game
 * start, and StarterPackWindow calls it directly when it opens.
 */
using System;
using Fenradex.Game.Flow;
using Fenradex.Localization;
using Fenradex.StarterPack.Logic;
using GalraLio.Core.Shop.Store;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityWeld.Binding;
using strange.extensions.mediation.impl;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Ui.Components;
using GalraLio.Shared.Utils.Amounts;
using Object = System.Object;

namespace Fenradex.StarterPack.Views
{
  [Binding]
  public class StarterPackView : View, System.ComponentModel.INotifyPropertyChanged
  {
    [Inject]
    public IInAppStore Store
    {
      get => _store;

      set
      {
        // Each injected setter raises a change only when the value actually differs.
        if (Equals(_store, value)) return;

        _store = value;
        OnPropertyChanged("Store");
      }
    }

    [Inject]
    public CarouselSwitched CarouselSwitching
    {
      get => _carouselSwitching;

      set
      {
        if (Equals(_carouselSwitching, value)) return;

        _carouselSwitching = value;
        OnPropertyChanged("CarouselSwitching");
      }
    }

    [Inject]
    public IStarterPackProvider StarterPackProvider
    {
      get => _starterPackProvider;

      set
      {
        if (Equals(_starterPackProvider, value)) return;

        _starterPackProvider = value;
        OnPropertyChanged("StarterPackProvider");
      }
    }

    [Inject]
    public StarterPackDeactivated StarterPackDeactivated
    {
      get => _starterPackDeactivated;

      set
      {
        if (Equals(_starterPackDeactivated, value)) return;

        _starterPackDeactivated = value;
        OnPropertyChanged("StarterPackDeactivated");
      }
    }

    [Inject]
    public GameStartedAwaiter GameStartedAwaiter
    {
      get => _gameStartedAwaiter;

      set
      {
        if (Equals(_gameStartedAwaiter, value)) return;

        _gameStartedAwaiter = value;
        OnPropertyChanged("GameStartedAwaiter");
      }
    }

    [Binding]
    public bool StarterPackVisible
    {
      get => _starterPackVisible;

      private set
      {
        if (_starterPackVisible == value) return;

        _starterPackVisible = value;
        OnPropertyChanged("StarterPackVisible");
      }
    }

    /// <summary>
    /// Empty until the store product and its metadata exist.
    /// </summary>
    [Binding]
    public string Price => StarterPack?.Product?.metadata.localizedPriceString ?? "";

    [Binding]
    public string OldPrice
    {
      get
      {
        var metadata = StarterPack?.Product?.metadata;

        if (metadata == null)
          return "";

        // Example: localizedPrice 4.99 with the string $4.99 gives Ceiling(9.98) = 10 and the
        // symbol $, so OldPrice is $10.00.
        var doublePrice = Math.Ceiling(metadata.localizedPrice * 2);

        // Strips digits, dots and commas from the localized price to leave the symbol; any other
        // characters, such as spaces, stay in it.
        var currencySymbol =
          System.Text.RegularExpressions.Regex.Replace(metadata.localizedPriceString, @"[0-9.,]", "");

        return $"{currencySymbol}{doublePrice:F2}";
      }
    }

    /// <summary>
    /// The config content must contain a Gems key or the indexer throws; without a pack the binding
    /// shows 0.
    /// </summary>
    [Binding]
    public Amount Gems => StarterPack?.Content[CurrencyType.Gems] ?? 0;

    /// <summary>
    /// Bucks reads the Gold currency entry.
    /// </summary>
    [Binding]
    public Amount Bucks => StarterPack?.Content[CurrencyType.Gold] ?? 0;

    [Binding]
    public string TimeLeft
    {
      get
      {
        if (StarterPack == null)
          return "";

        // Shows nothing before the pack starts or once it has expired.
        if (!StarterPack.IsActive)
          return "";

        return (StarterPack.EndTime - DateTime.UtcNow).ToReadableFormat();
      }
    }

    /// <summary>
    /// TimeLeft is passed as the argument of the localized bubble template.
    /// </summary>
    [Binding]
    public string BubbleText => L10n.Localize("starterPackBubbleTextTimer", TimeLeft);

    private StarterPackStoreItem StarterPack
    {
      get => _starterPack;

      // Setting the pack notifies every property derived from it, since none of them stores its
      // own value.
      set
      {
        if (Equals(_starterPack, value)) return;

        _starterPack = value;
        OnPropertyChanged("Price");
        OnPropertyChanged("OldPrice");
        OnPropertyChanged("Gems");
        OnPropertyChanged("Bucks");
        OnPropertyChanged("TimeLeft");
        OnPropertyChanged("BubbleText");
        OnPropertyChanged("StarterPack");
      }
    }

    protected override void Start()
    {
      base.Start();

      GameStartedAwaiter.OnGameStarted(() =>
      {
        // Subscribing waits for game start. Until a signal arrives or the window calls Refresh,
        // StarterPack stays null and the bindings show empty values.
        CarouselSwitching.AddListener(OnCarouselSwitching);

        StarterPackDeactivated.AddListener(Refresh);
      });
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      CarouselSwitching?.RemoveListener(OnCarouselSwitching);

      StarterPackDeactivated?.RemoveListener(Refresh);
    }

    [Binding]
    public void TryBuy()
    {
      // StarterPack is null until Refresh has run.
      Store.Buy(StarterPack);
    }

    private void OnCarouselSwitching(CarouselSwitchedData data)
    {
      Refresh();
    }

    public void Refresh()
    {
      StarterPack = StarterPackProvider.StarterPack;
      StarterPackVisible = StarterPackProvider.IsStarterPackAvailable;
    }

    #region BINDING

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    private IInAppStore _store;
    private CarouselSwitched _carouselSwitching;
    private IStarterPackProvider _starterPackProvider;
    private StarterPackDeactivated _starterPackDeactivated;
    private GameStartedAwaiter _gameStartedAwaiter;
    private bool _starterPackVisible;
    private StarterPackStoreItem _starterPack;

    public virtual void OnPropertyChanged(string propertyName)
    {
      // Copying the handler first guards against it being removed between the null check and the
      // call.
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
