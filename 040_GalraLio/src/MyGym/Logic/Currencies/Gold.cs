/*
 * Gold currency; the parameterless constructor is required by Currency.Create.
 */
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Currencies {
	public class Gold : Currency<Gold> {
		
		public Gold(int amount) : base(amount) {
		}

		public Gold() { }
		
		public override CurrencyType Type => CurrencyType.Gold;
	}
}
