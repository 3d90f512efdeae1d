/*
 * Wraps the purchasing extension provider and exposes Apple's introductory price dictionary; it
 * returns null when the Apple extension lookup gave null.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace GalraLio.Core.Shop.Store {
	internal sealed class StoreExtensionProvider : IStoreExtensionProvider {
		readonly IAppleExtensions appleExtensions;

		internal StoreExtensionProvider(IExtensionProvider provider) {
			appleExtensions = provider.GetExtension<IAppleExtensions>();
		}


		public IDictionary<string, string> GetIntroductoryPriceDictionary() {
			return appleExtensions?.GetIntroductoryPriceDictionary();
		}
	}
}
