/*
 * Save component stored under the name Wallet, holding the list of account save models under the
 * accounts key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.Core.Wallet {
	[SaveComponent("Wallet")]
	public class WalletSaveData : IComponentSave {
		
		[JsonProperty("accounts")]
		public List<AccountSaveModel> Accounts { get; set; }
	}
}
