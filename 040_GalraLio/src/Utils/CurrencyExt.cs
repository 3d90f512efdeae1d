/*
 * Extension helpers that turn numbers into currencies and currencies into rich text. The generic
 * Of overloads build the named currency class directly. The CurrencyType overloads go through the
 * static CurrencyFactory, which must be assigned before they are used.
 */
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Utils {

	public static class CurrencyExt {

		public static CurrencyFactory CurrencyFactory { get; set; }
			
		public static T Of<T>(this int amount) where T : Currency<T>, new() {
			return Currency<T>.Create(amount);
		}

		public static T Of<T>(this double amount) where T : Currency<T>, new() {
			return Currency<T>.Create(amount);
		}

		public static T Of<T>(this Shared.Utils.Amounts.Amount amount) where T : Currency<T>, new() {
			return Currency<T>.Create((double) amount);
		}
		
		public static ICurrency Of(this int amount, CurrencyType type) {
			return CurrencyFactory.Create(type, amount);
		}

		public static ICurrency Of(this Shared.Utils.Amounts.Amount amount, CurrencyType type) {
			return CurrencyFactory.Create(type, (double) amount);
		}

		public static ICurrency Of(this double amount, CurrencyType type) {
			return CurrencyFactory.Create(type, amount);
		}

		public static string AsText(this ICurrency currency, bool insertLineBreak = false) {
			return $"{currency.EncodedIcon()}{(insertLineBreak ? "\n" : "")}{currency.Amount}";
		}
		
		public static string EncodedIcon(this ICurrency currency) {
			// Any type not handled by the switch keeps this fallback sprite index.
			int index = 4;

			switch (currency.Type) {
				case CurrencyType.Gold:
					index = 1;
					break;
				case CurrencyType.Gems:
					index = 2;
					break;
				case CurrencyType.IdleCoins:
					index = 0;
					break;
			}

			// Produces a TextMeshPro sprite tag; AsText places it before the amount, on its own
			// line when insertLineBreak is true.
			return $"<sprite={index}>";
		}
	}
}
