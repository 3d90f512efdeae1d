/*
 * Converts currency rewards to and from their data form. CreateData tolerates a null reward or
 * currency by falling back to the enum's default type, zero and a null label. CreateObject
 * rebuilds the currency through Of and CurrencyFactory, which throws for negative amounts or
 * unregistered types.
 */
using GalraLio.MyGym.Logic.Rewards.Data;
using GalraLio.Utils;

namespace GalraLio.Shared.Wallet.Currencies.Rewards {
	[RegisterRewardDataConverter]
	public sealed class CurrencyRewardDataConverter : RewardDataConverter<CurrencyReward, CurrencyRewardData> {
		protected override CurrencyRewardData CreateData(CurrencyReward reward) {
			return new CurrencyRewardData(reward?.Currency?.Type ?? default, (double) (reward?.Currency?.Amount ?? default), reward?.Info);
		}

		protected override CurrencyReward CreateObject(CurrencyRewardData rewardData) {
			return new CurrencyReward(rewardData.currencyAmount.Of(rewardData.currencyType), rewardData.SpendingInfo);
		}
	}
}
