using System;
using UnityEngine;

namespace GalraLio.Core.Wallet.Views {

	/// <summary>
	/// One currency of a CurrenciesList, bound to its CurrencyViewModel: when the model is given,
	/// its reward starts here.
	/// </summary>
	public class CurrencyView : MonoBehaviour {

		private CurrencyViewModel currency;

		public CurrencyViewModel Currency {
			get => currency;
			set {
				if (currency != null) currency.RewardInvoked -= OnRewardInvoked;
				currency = value;
				currency.RewardInvoked += OnRewardInvoked;
			}
		}

		private void OnRewardInvoked(Action<Vector3> give) {
			give(transform.position);
		}
	}
}
