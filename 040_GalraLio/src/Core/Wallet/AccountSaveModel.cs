/*
 * JSON save shape for one account, storing its currency type, balance and total spent as doubles
 * under short keys.
 */
using Newtonsoft.Json;
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Core.Wallet {
	public class AccountSaveModel {
		
		[JsonProperty("currency")]
		public CurrencyType Type { get; set; }
		
		[JsonProperty("amount")]
		public double Amount { get; set; }
		
		[JsonProperty("spent")]
		public double Spent { get; set; }
	}
}
