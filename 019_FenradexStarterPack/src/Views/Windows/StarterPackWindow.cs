/*
 * Window that shows the starter pack contents and price and forwards a purchase to the
 * StarterPackView on the same object. On Start it refreshes that view and formats the gem and gold
 * amounts into localized strings. It fills the price either at once or when the store reports
 * initialization. Buying delegates to the view and then closes the window.
 */
using System;
using Fenradex.Game.Flow;
using Fenradex.StarterPack.Logic;
using GalraLio.Core.Shop.Store;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.Shared.Ui;
using UnityWeld.Binding;
using Object = System.Object;

namespace Fenradex.StarterPack.Views.Windows
{
  [Binding]
  public class StarterPackWindow : Window, System.ComponentModel.INotifyPropertyChanged
  {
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
    public StoreInitialized StoreInitialized
    {
      get => _storeInitialized;

      set
      {
        if (Equals(_storeInitialized, value)) return;

        _storeInitialized = value;
        OnPropertyChanged("StoreInitialized");
      }
    }

    [Inject]
    public IInAppStore Store
    {
      get => _store;

      set
      {
        if (Equals(_store, value)) return;

        _store = value;
        OnPropertyChanged("Store");
      }
    }

    private string _gemsString = "";
    
    [Binding]
    public string GemsString
    {
      get => _gemsString;

      private set
      {
        if (string.Equals(_gemsString, value, StringComparison.Ordinal)) return;

        _gemsString = value;
        OnPropertyChanged("GemsString");
      }
    }

    private string _bucksString = "";
    
    [Binding]
    public string BucksString
    {
      get => _bucksString;

      private set
      {
        if (string.Equals(_bucksString, value, StringComparison.Ordinal)) return;

        _bucksString = value;
        OnPropertyChanged("BucksString");
      }
    }

    private bool _storeReady;

    [Binding]
    public bool StoreReady
    {
      get => _storeReady;

      private set
      {
        if (_storeReady == value) return;

        _storeReady = value;
        OnPropertyChanged("StoreReady");
      }
    }

    private string _price = "";
    
    [Binding]
    public string Price
    {
      get => _price;

      private set
      {
        if (string.Equals(_price, value, StringComparison.Ordinal)) return;

        _price = value;
        OnPropertyChanged("Price");
      }
    }

    protected override void Start()
    {
      base.Start();

      // Requires a StarterPackView on this object; refreshing it first gives its bindings and its
      // TryBuy the current pack.
      GetComponent<StarterPackView>().Refresh();
      
      var starterPack = StarterPackProvider.StarterPack;

      // Content must hold Gems and Gold entries, and the amounts are shown as whole numbers via
      // ToInt.
      GemsString = L10n.Localize("windowStarterPackGemsString", starterPack.Content[CurrencyType.Gems].ToInt());
      BucksString = L10n.Localize("windowStarterPackBucksString", starterPack.Content[CurrencyType.Gold].ToInt());

      // StoreReady gates the price: when the store is not yet initialized, OnStoreInitialized
      // fills the price in later.
      StoreReady = Store.IsInitialized;

      if (!StoreReady)
        StoreInitialized.AddListener(OnStoreInitialized);
      else
        RefreshPrice();
    }

    private void OnStoreInitialized()
    {
      StoreReady = true;
      RefreshPrice();
    }

    private void RefreshPrice()
    {
      // Falls back to an empty string when the pack or its product is missing.
      Price = StarterPackProvider.StarterPack?.Product?.metadata.localizedPriceString ?? "";
    }

    protected override void OnDestroy()
    {
      // Unsubscribes before base teardown; the listener was only added if the store was not ready
      // at Start.
      StoreInitialized?.RemoveListener(OnStoreInitialized);

      base.OnDestroy();
    }

    public async void TryBuy()
    {
      // The view performs the purchase with its own StarterPack, which the Refresh in Start has
      // set.
      GetComponent<StarterPackView>().TryBuy();
      // Closes immediately after asking the store to buy.
      Close();
    }

    #region BINDING

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    private IStarterPackProvider _starterPackProvider;
    private StoreInitialized _storeInitialized;
    private IInAppStore _store;

    public virtual void OnPropertyChanged(string propertyName)
    {
      // The local copy avoids a race between the null check and the invocation.
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
