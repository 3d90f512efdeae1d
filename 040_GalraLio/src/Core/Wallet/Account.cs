/*
 * Tracks the balance and total spent of one currency type and reports each change through the
 * AccountValueChanged signal. The signal is property-injected after construction, so Add, Spend
 * and Refresh need injection to have happened first. Add and Spend reject a currency of another
 * type, update the totals and then dispatch the new value, the signed delta and a TransactionInfo.
 * Refresh re-sends the current state flagged as initialization.
 */
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.Core.Wallet {
	public class Account {

		[Inject]
		public AccountValueChanged AccountValueChanged { get; set; }

		public CurrencyType Currency { get; private set; }

		public Amount Amount { get; private set; }

		public Amount Spent { get; private set; }

		public Account(CurrencyType currency, int amount) {
			Currency = currency;
			Amount = amount;
		}

		public Account(AccountSaveModel save) {
			Currency = save.Type;
			// Saved doubles are cast back to Amount here, and ToSave does the reverse.
			Amount = (Amount) save.Amount;
			Spent = (Amount) save.Spent;
		}

		public void Refresh() {
			AccountValueChanged.Dispatch(new AccountChangedArgs() {IsInitialization = true, Value = Amount, Type = Currency, TotalSpent = Spent});
		}

		public AccountSaveModel ToSave() {
			return new AccountSaveModel {Type = Currency, Amount = (double) Amount, Spent = (double) Spent};
		}

		public void Add(ICurrency currency, string info) {
			if (currency.Type != Currency) {
				throw new System.Exception($"Can not add currency of type {currency.Type} to {Currency} account");
			}
			
			Amount += currency.Amount;
			AccountValueChanged.Dispatch(new AccountChangedArgs() {
				Value = Amount,
				Type = Currency,
				Delta = currency.Amount,
				TotalSpent = Spent,
				TransactionInfo = new TransactionInfo(info, TransactionType.Received)
			});
		}

		public void Spend(ICurrency currency, string info) {
			if (currency.Type != Currency) {
				throw new System.Exception($"Can not spend currency of type {currency.Type} from {Currency} account");
			}
			
			// No balance check happens here; Wallet.Spend calls CanSpend before reaching this
			// point.
			Amount -= currency.Amount;
			Spent += currency.Amount;
			AccountValueChanged.Dispatch(new AccountChangedArgs() {
				Value = Amount,
				Type = Currency,
				Delta = (Amount) (-(double) currency.Amount),
				TotalSpent = Spent,
				TransactionInfo = new TransactionInfo(info, TransactionType.Spend)
			});
		}
	}
}
