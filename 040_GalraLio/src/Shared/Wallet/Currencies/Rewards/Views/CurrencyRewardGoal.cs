/*
 * Reward target that accepts only currency rewards whose currency type matches the one set in the
 * editor; it refuses every other reward.
 */
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.View.Rewards;
using UnityEngine;

namespace GalraLio.Shared.Wallet.Currencies.Rewards.Views {
	
	public class CurrencyRewardGoal : RewardGoal {
		
		[SerializeField, EditorAssigned] public CurrencyType currency;
		
		public override bool CanAccept(Reward reward) {
			if (reward is CurrencyReward currencyReward) {
				return currencyReward.CurrencyType == currency;
			}

			return false;
		}
	}
}
