/*
 * Window that sells one balloon offer through the shop and exposes its price and free flag to
 * UnityWeld bindings. Prepare wraps the offer in a shop item, reads its current price and shows
 * only the plate whose type matches the offer id. A successful purchase or ad marks the offer
 * accepted; closing then either reports a refusal or, for an accepted offer with a giving
 * animation, opens an activation pop-up.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DG.Tweening;
using JetBrains.Annotations;
using Spine.Unity;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet.Views;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using GalraLio.InspectorHelpers;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityEngine.Assertions;
using UnityWeld.Binding;
using Random = System.Random;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses.Views.Ui
{
    [Binding]
    [WindowMeta("BalloonBonusWindow")]
    [WindowIgnorePause]
    public class BalloonBonusWindow : Window<BonusWindowOptions>, INotifyPropertyChanged
    {
        [Inject]
        public IShop Shop { get; set; }
        [Inject]
        public BalloonOfferRefused BalloonOfferRefused { get; set; }
        [Inject]
        public UiBuilder UiBuilder { get; set; }
        private CurrencyViewModel price;
        private bool isFree;
        [SerializeField]
        [EditorAssigned]
        [ReorderableList]
        private List<BonusWindowPlateType> plates;
        [EditorAssigned]
        [SerializeField]
        private SkeletonGraphic graphic;
        private ShopItem balloonItem;
        /// <summary>
        /// Stays false unless a purchase succeeds, so any close without one counts as a refusal.
        /// </summary>
        private bool bonusAccepted;
        public event PropertyChangedEventHandler PropertyChanged;
        [Binding]
        public CurrencyViewModel Price
        {
            get => price;
            private set
            {
                // Setters raise PropertyChanged only when the value actually changes.
                if (Equals(price, value)) return;
                price = value;
                OnPropertyChanged(nameof(Price));
            }
        }
        [Binding]
        public bool IsFree
        {
            get => isFree;
            private set
            {
                if (isFree == value) return;
                isFree = value;
                OnPropertyChanged(nameof(IsFree));
            }
        }
        protected override BonusWindowOptions DefaultOptions => new BonusWindowOptions();
        protected override void Awake()
        {
            base.Awake();
            // Gives bindings a price before Prepare runs.
            Price = CurrencyViewModel.Default;
        }
        protected override void Prepare()
        {
            balloonItem = Shop.PrepareItem(new BalloonShopItem(Options.Offer));
            var currentPrice = balloonItem.CurrentPrice;
            Price = new CurrencyViewModel(currentPrice.Currency);
            IsFree = currentPrice.IsFree;
            foreach (var plate in plates)
            {
                // Plates typed with any id other than the offer's are hidden; if none matches, no
                // plate shows.
                plate.GameObject.SetActive(plate.Type == Options.Offer.Id);
            }
        }
        [Binding]
        public async void WatchAd()
        {
            if (await Shop.TryBuy(balloonItem, true))
            {
                bonusAccepted = true;
            }
            // The window closes whatever the ad result; a failed ad leaves bonusAccepted false and
            // so ends as a refusal.
            Close();
        }
        [Binding]
        public async void Buy()
        {
            // Unlike WatchAd, a failed purchase leaves the window open.
            if (await Shop.TryBuy(balloonItem, false))
            {
                bonusAccepted = true;
                Close();
            }
        }
        protected override void BeforeClosing()
        {
            var color = graphic.color;
            // Fades the graphic's alpha from 1 to 0 over 0.15 seconds, keeping the colour captured
            // before the fade.
            DOVirtual.Float(1, 0, 0.15f, value => { graphic.color = new Color(color.r, color.g, color.b, value); });
            if (!bonusAccepted)
            {
                // The balloon view listens for this signal and destroys the matching balloon.
                BalloonOfferRefused.Dispatch(Options.Offer);
                return;
            }
            if (Options.Offer.HasGivingAnimation == false)
                return;
            UiBuilder.CreateWindowWithOptions<BoosterActivationPopUp>(new BoosterActivationPopUpOptions
            {
                Labels = new List<string>() {Options.Offer.Name}
            });
        }
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
