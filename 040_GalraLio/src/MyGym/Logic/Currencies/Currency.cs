/*
 * Base class for concrete currencies, which pass themselves as TSelf so that static helpers can
 * build the right subtype. The same file holds a factory that maps currency types to creator
 * functions. Create and the + operator build a new TSelf through its parameterless constructor and
 * set its Amount, leaving the operands unchanged. CurrencyFactory registers creators for Gold,
 * IdleCoins and Gems when it is constructed, rejects negative amounts and unregistered types, and
 * lets Add install or replace a creator.
 */
using System;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;

namespace GalraLio.MyGym.Logic.Currencies {
	public abstract class Currency<TSelf> : ICurrency, IHasAmount where TSelf : Currency<TSelf>, new() {
		
		public abstract CurrencyType Type { get; }

		[Newtonsoft.Json.JsonProperty("Amount")]
		public Amount Amount { get; private set; }

		protected Currency() { }
		
		protected Currency(double amount) : this() {
			Amount = amount;
		}

		/// <summary>
		/// Example: 3 Gold plus 4 Gold gives a new Gold of 7, though the result is typed as the
		/// base class.
		/// </summary>
		public static Currency<TSelf> operator +(Currency<TSelf> left, Currency<TSelf> right) {
			var result = new TSelf();
			result.Amount = left.Amount + right.Amount;
			return result;
		}
		
		public static TSelf Create(int amount) {
			TSelf instance = new TSelf();
			instance.Amount = amount;
			return instance;
		}

		public static TSelf Create(double amount) {
			TSelf instance = new TSelf();
			instance.Amount = amount;
			return instance;
		}
		
		public override string ToString() {
			return $"{Amount} of {Type}";
		}
	}

	public class CurrencyFactory {

		private readonly System.Collections.Generic.Dictionary<CurrencyType, Func<double, ICurrency>> creators = new System.Collections.Generic.Dictionary<CurrencyType, Func<double, ICurrency>>();

		public CurrencyFactory() {
			// The method group binds to the double overload of Create, which is the one that
			// matches Func<double, ICurrency>.
			creators.Add(CurrencyType.Gold, Currency<Gold>.Create);
			creators.Add(CurrencyType.IdleCoins, Currency<IdleCoins>.Create);
			creators.Add(CurrencyType.Gems, Currency<Gems>.Create);
		}

		public ICurrency Create(CurrencyType type, double amount) {
			// Zero is accepted; only negative amounts throw.
			if (amount < 0) {
				throw new ArgumentException($"Currency amount shouldn't be less than 0. You asked for {amount} {type}. Not cool.", nameof(amount));
			}
			
			if (!creators.ContainsKey(type)) {
				throw new ArgumentException($"Currency type ({type}) is not known to this factory. You should call Add method before trying to create currencies.");
			}
			return CreateImpl(type, amount);
		}

		private ICurrency CreateImpl(CurrencyType type, double amount) {
			return creators[type](amount);
		}

		public void Add(CurrencyType currType, Func<double, ICurrency> subFactory) {
			// Assigns through the indexer, so registering a type that already exists replaces its
			// creator instead of throwing.
			creators[currType] = subFactory;
		}

		public ICurrency CreateCoins(CurrencyType type, double amount) {
			return Create(CurrencyType.Gold, amount);
		}
	}
}
