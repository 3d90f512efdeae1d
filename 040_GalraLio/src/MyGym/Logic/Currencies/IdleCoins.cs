/*
 * IdleCoins currency; the parameterless constructor is required by Currency.Create.
 */
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Currencies {
	public class IdleCoins : Currency<IdleCoins> {

		public IdleCoins(int amount) : base(amount) {
		}

		public IdleCoins() { }
		
		public override CurrencyType Type => CurrencyType.IdleCoins;
	}
}
