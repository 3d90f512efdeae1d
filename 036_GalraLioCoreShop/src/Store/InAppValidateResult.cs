/*
 * Outcome of validating an in-app purchase: the store item, the platform product and a status
 * code.
 */
using UnityEngine.Purchasing;

namespace GalraLio.Core.Shop.Store {
	public sealed class InAppValidateResult {
		public StoreItem Item { get; set; }
		public Product Product { get; set; }
		public InAppValidateStatusCode Status { get; set; }
	}
}
