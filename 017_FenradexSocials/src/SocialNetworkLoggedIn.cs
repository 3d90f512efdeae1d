/*
 * Signal carrying the SocialNetwork that has just logged in and synced its user data.
 */
using strange.extensions.signal.impl;

namespace Fenradex.Socials {
	public class SocialNetworkLoggedIn : Signal<SocialNetwork> {
	}
}
