/*
 * Parameterless signal; on dispatch, the name and avatar providers push social network data again.
 */
using strange.extensions.signal.impl;

namespace Fenradex.Socials {
	public sealed class SocialNetworkLinkedNewAccount : Signal {
	}
}
