/*
 * Unity view that shows the balance of one currency set in the editor. On Start it subscribes to
 * AccountValueChanged, feeds the wallet's current amount through the same handler, and sets the
 * currency icon; OnDestroy unsubscribes. The handler ignores updates for other currencies.
 * Initialization updates set the text at once and stop any tween, while other updates start a
 * short tween on this game object toward the new value. SwitchToShop asks the carousel to show the
 * shop plate.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Views.Carousel;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Views.Ui;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.Core.Wallet.Views {
	public class CurrencyIndicator : View {

		[SerializeField, EditorAssigned] protected CurrencyType currency;
		[SerializeField, EditorAssigned] private Image icon;
		[SerializeField, EditorAssigned] private TMP_Text counter;

		/// <summary>
		/// Last balance shown, used as the tween's starting point.
		/// </summary>
		private double value;

		[Inject] public AccountValueChanged AccountValueChanged { get; set; }

		[Inject] public RequestCarouselSwitch RequestCarouselSwitch { get; set; }

		[Inject] public IWallet Wallet { get; set; }

		protected override void Start() {
			base.Start();
			AccountValueChanged?.AddListener(OnAccountChanged);

			// IsInitialization is false in these args, so this first display goes through the
			// tween path.
			OnAccountChanged(new AccountChangedArgs {Type = currency, Value = Wallet.GetAmountOf(currency)});
			icon.sprite = Icons.Get<WalletIcons>().IconByType(currency);
		}

		private void OnAccountChanged(AccountChangedArgs args) {
			CurrencyType type = args.Type;
			Amount newValue = args.Value;
			if (type != currency) {
				return;
			}
			
			if (args.IsInitialization) {
				// Stops any running tween on this object so its callbacks cannot overwrite the
				// text set here.
				DOTween.Kill(gameObject);
				counter.SetText(newValue.ToString());
				value = (double) newValue;
				return;
			}

			float duration = 0.2f;

			DOTween.Kill(gameObject);
			DOTween.To(() => value, val => {
					value = val;
					counter.SetText(((Amount) value).ToString());
				}, (double) newValue, duration)
				.SetEase(Ease.OutQuint)
				.SetTarget(gameObject)
				.OnComplete(() => counter.SetText(newValue.ToString()));

			value = (double) newValue;
			counter.SetText(newValue.ToString());
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			AccountValueChanged?.RemoveListener(OnAccountChanged);
		}

		[UsedImplicitly]
		public void SwitchToShop() {
			RequestCarouselSwitch.Dispatch(CarouselPlateType.Shop);
		}
	}
}
