/*
 * Builds accounts and then runs the injection binder on them, so their AccountValueChanged signal
 * property gets filled. Without this step, Add, Spend and Refresh on the new account would find
 * the signal unset.
 */
using strange.extensions.injector.api;
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Core.Wallet {
	public class StrangeAccountFactory : IAccountFactory {

		[Inject] public IInjectionBinder Binder { get; set; }
		
		public Account Create(AccountSaveModel saveModel) {
			var account = new Account(saveModel);
			Binder.injector.Inject(account, false);

			return account;
		}

		public Account Create(CurrencyType currency, int amount) {
			var account = new Account(currency, amount);
			Binder.injector.Inject(account, false);

			return account;
		}
	}
}
