/*
 * Gems currency; the parameterless constructor is required by Currency.Create.
 */
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Currencies {
	public class Gems : Currency<Gems> {
		
		public Gems(int amount) : base(amount) {
		}

		public Gems() { }
		
		public override CurrencyType Type => CurrencyType.Gems;
	}
}
