/*
 * Requests a rare save each time an in-app purchase completes, subscribing to the purchase signal
 * once in PostConstruct after injection.
 */
using GalraLio.MyGym.Logic.Core.Saves;
using UnityEngine.Purchasing;

namespace GalraLio.Core.Shop.Store {
	public class InAppSavesWatchdog {
		[Inject]
		public InAppItemBought InAppItemBought { get; set; }

		[Inject]
		public SaveRequested SaveRequested { get; set; }

		[PostConstruct]
		public void Init() {
			InAppItemBought.AddListener(OnInAppBought);
		}

		void OnInAppBought(Product c) {
			SaveRequested.Dispatch(SaveType.Rare);
		}
	}
}
