/*
 * Shows a compact entry point for one special offer in the shop. After the game has started, it
 * subscribes to the offer activation and deactivation signals and shows the first available promo
 * bundle or starter pack offer. Clicking the instantiated offer view opens a SpecialOfferWindow
 * for that offer. IsActive tells bound UI whether an offer is currently shown.
 */
using System.ComponentModel;
using System.Linq;
using Fenradex.Game.Flow;
using Fenradex.SpecialOffers.Logic;
using Fenradex.StarterPack.Views.Windows;
using strange.extensions.mediation.impl;
using GalraLio.Core.Shop.Store;
using GalraLio.MyGym.Logic.SpecialOffers;
using GalraLio.Shared.Data;
using GalraLio.Shared.Localization;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace Fenradex.StarterPack.Views
{
    [Binding]
    internal sealed class SpecialOfferShopView : View, INotifyPropertyChanged
    {
        [Inject]
        public GameStartedAwaiter GameStartedAwaiter { private get; set; }

        [Inject]
        public SpecialOfferActivated SpecialOfferActivated { private get; set; }

        [Inject]
        public SpecialOfferDeactivated SpecialOfferDeactivated { private get; set; }

        [Inject]
        public IOfferViewProvider ViewProvider { private get; set; }

        [Inject]
        public IOffersProvider OffersProvider { private get; set; }

        [Inject]
        public UiBuilder UiBuilder { private get; set; }

        [Inject]
        public IInAppStore InAppStore { private get; set; }

        [Inject]
        public StoreInitialized StoreInitialized { private get; set; }

        private bool isActive;
        [Binding]
        public bool IsActive
        {
            get => isActive;
            private set
            {
                if (isActive == value)
                    return;

                isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }

        [SerializeField]
        private Transform offerViewParent;

        private SpecialOfferBase offer;
        private SpecialOfferView view;

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void Start()
        {
            base.Start();

            // Subscribing and the first lookup wait until the game has started, so offers are read
            // only once the game is running; if none is available, the view stays inactive until
            // an activation signal arrives.
            GameStartedAwaiter.OnGameStarted(() =>
            {
                SpecialOfferActivated.AddListener(OnSpecialOfferActivated);
                SpecialOfferDeactivated.AddListener(OnSpecialOfferDeactivated);


                var specialOffer = OffersProvider.GetAvailableOffersByType(OfferType.PromoBundle, OfferType.StarterPack)
                    .FirstOrDefault();

                if (specialOffer == null)
                    return;

                OnSpecialOfferActivated(specialOffer);
            });
        }

        /// <inheritdoc />
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Null-conditional calls keep teardown from throwing when the signals were never
            // injected.
            SpecialOfferActivated?.RemoveListener(OnSpecialOfferActivated);
            SpecialOfferDeactivated?.RemoveListener(OnSpecialOfferDeactivated);
        }

        private void OnSpecialOfferActivated(SpecialOfferBase specialOffer)
        {
            // Only one offer is shown at a time: while one is displayed, further activations are
            // ignored, not queued.
            if (offer != null)
                return;

            IsActive = true;

            offer = specialOffer;
            // The prefab comes from the view provider for this offer, and the offer is cast to
            // SpecialOffer for both the view and the window options, so an offer of another
            // SpecialOfferBase type throws here.
            view = Instantiate(ViewProvider.GetViewFor(offer), offerViewParent);
            view.InitWith((SpecialOffer)offer, () => UiBuilder.CreateWindowWithOptions<SpecialOfferWindow>(
                new SpecialOfferWindowOptions { Offer = (SpecialOffer)offer }));
        }

        private void OnSpecialOfferDeactivated(SpecialOfferBase specialOffer)
        {
            // Deactivations are matched by Id, so a signal for any offer other than the displayed
            // one leaves the view unchanged; clearing offer lets the next activation show a new
            // one.
            if (specialOffer?.Id != offer?.Id)
                return;

            // This destroys the instantiated GameObject that hosts the SpecialOfferView.
            if (view != null)
                Destroy(view.gameObject);
            offer = null;

            IsActive = false;
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
