/*
 * Reward that deposits one currency into the injected wallet when it is given, and can also
 * request a normal save right away. Its base amount comes from the currency, or zero when the
 * currency is null. Its icon and particle count depend on the currency type.
 */
using JetBrains.Annotations;
using GalraLio.Core.Wallet;
using GalraLio.Core.Wallet.Views;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Logic.Rewards.Data;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Views.Ui;
using GalraLio.Utils;
using UnityEngine;

namespace GalraLio.Shared.Wallet.Currencies.Rewards {
	public class CurrencyReward : Reward {
		
		private readonly ICurrency currency;
		private readonly string info;
		private readonly bool forceSave;

		[Inject] public IWallet Wallet { get; set; }
		
		public CurrencyReward([CanBeNull] ICurrency currency, string info, bool forceSave = false) 
			: base(currency?.Amount ?? 0) {
			this.currency = currency;
			this.info = info;
			this.forceSave = forceSave;
		}
		
		internal string Info => info;

		internal ICurrency Currency => currency;

		public override RewardType Type => RewardType.Currency;

		public CurrencyType CurrencyType => currency.Type;

		public override Sprite Icon => Icons.Get<WalletIcons>().IconByType(CurrencyType);
		
		/// <summary>
		/// Gold particles scale with the amount: 45,000 gives 4.5, which is truncated to 4; 200,000
		/// is clamped to 10; anything under 10,000 gives 1. Every other type uses 10.
		/// </summary>
		public override int Particles => currency.Type == CurrencyType.Gold ? (int) Mathf.Clamp((float) (double) Amount / 10000f, 1f, 10f) : 10;

		protected override void GiveInternal() {
			Wallet.Add(currency, info);
			if (forceSave) {
				SaveRequested.Dispatch(SaveType.Normal);
			}
		}
	}
}
