/*
 * Plain data copy of a currency reward: the currency type, its amount as a double, and the
 * transaction label that is passed to the wallet when the reward is recreated.
 */
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards.Data;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.Shared.Wallet.Currencies.Rewards {
	public sealed class CurrencyRewardData : RewardData {

		public readonly CurrencyType currencyType;
		public readonly double currencyAmount;
		public readonly string SpendingInfo;

		public CurrencyRewardData(CurrencyType currencyType, double currencyAmount, string spendingInfo) {
			this.currencyType = currencyType;
			this.currencyAmount = currencyAmount;
			SpendingInfo = spendingInfo;
		}
	}
}
