/*
 * Carries one account update to AccountValueChanged listeners: the currency, the new balance, the
 * signed change, the total spent, whether it is an initial refresh, and a labelled transaction
 * direction.
 */
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.Core.Wallet {
	public class AccountChangedArgs {
		
		public bool IsInitialization { get; set; }
		public CurrencyType Type { get; set; }
		public Amount Value { get; set; }
		public Amount Delta { get; set; }
		public Amount TotalSpent { get; set; }
		
		/// <summary>
		/// Only code in this assembly can set it; Account fills it on Add and Spend, and Refresh
		/// leaves it unset.
		/// </summary>
		public TransactionInfo TransactionInfo { get; internal set; }
	}

	public sealed class TransactionInfo {
		
		public readonly string Info;
		public readonly TransactionType Type;
		
		public TransactionInfo(string info, TransactionType type) {
			Info = info;
			Type = type;
		}
	}
}
