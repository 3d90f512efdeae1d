/*
 * Strange signal that broadcasts AccountChangedArgs whenever an account's balance is announced or
 * changed.
 */
using strange.extensions.signal.impl;

namespace GalraLio.Core.Wallet {
	public class AccountValueChanged : Signal<AccountChangedArgs> { }
}
