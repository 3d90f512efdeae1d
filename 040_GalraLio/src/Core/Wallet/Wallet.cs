/*
 * Saveable wallet that keeps one Account per currency type in a dictionary. Accounts are created
 * lazily at zero when currency is first added or spent, through the injected factory so their
 * signals get injected. Spend checks the balance with CanSpend, throws when it falls short, and
 * then schedules a normal save; Add schedules no save. On a fresh game, PrepareInitial adds the
 * configured default currencies. After a load, Deserialize rebuilds the accounts from the save and
 * OnPostLoad has each one refresh, so listeners show the loaded balances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.Core.Wallet.Configs;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Data;
using GalraLio.Shared.Saves.Data.Components;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;

namespace GalraLio.Core.Wallet {
	public class Wallet : SaveableComponent<WalletSaveData>, IWallet {
		
		[Inject] public IAccountFactory AccountFactory { get; set; }

		[Inject] public WalletConfig Config { get; set; }

		private readonly IDictionary<CurrencyType, Account> accounts = new Dictionary<CurrencyType, Account>();

		public Amount GetAmountOf(CurrencyType type) {
			// A missing account reads as zero, so asking about a currency with no account does not
			// throw.
			return GetAccount(type)?.Amount ?? 0;
		}

		public Account GetAccount(CurrencyType currency) {
			if (accounts.TryGetValue(currency, out Account value)) {
				return value;
			}

			return null;
		}

		public void Add(ICurrency currency, string info) {
			CreateEmptyAccount(currency).Add(currency, info);
		}

		private Account CreateEmptyAccount(ICurrency currency) {
			Account account = GetAccount(currency.Type);
			
			if (account == null) {
				account = AccountFactory.Create(currency.Type, 0);
				accounts[currency.Type] = account;
			}

			return account;
		}

		public bool CanSpend(ICurrency currency) {
			// Example: a balance of 50 allows a cost of 50 but not a cost of 51.
			return GetAmountOf(currency.Type) >= currency.Amount;
		}
		
		public void Spend(ICurrency currency, string info) {
			Account account = GetAccount(currency.Type);
			if (account == null) {
				account = CreateEmptyAccount(currency);
			}

			if (!CanSpend(currency)) {
				throw new Exception($"Can not spend {currency} of {currency.Type}!");
			}
			
			account.Spend(currency, info);
			ScheduleSave(SaveType.Normal);
		}
		
		public override void PrepareInitial() {
			foreach (var coin in Config.Defaults.Currencies) {
				Add(coin.Value.Of(coin.Key), string.Empty);
			}
		}

		public override void OnPostLoad(TimeSpan timeSinceSave, DateTime utcNow) {
			foreach (Account account in accounts.Values) {
				account.Refresh();
			}
		}

		public override WalletSaveData Serialize() {
			return new WalletSaveData() {Accounts = accounts.Values.Select(account => account.ToSave()).ToList()};
		}

		public override bool Deserialize(WalletSaveData save, DateTime lastSaveTime) {
			accounts.Clear();
			// Entries of type None are dropped, and a later entry of the same type replaces an
			// earlier one in the dictionary.
			foreach (AccountSaveModel model in save.Accounts.Where(a => a.Type != CurrencyType.None)) {
				Account account = AccountFactory.Create(model);
				accounts[model.Type] = account;
			}

			return true;
		}
	}
}
