/*
 * Triggers an avatar load through the provider; the returned task is not awaited, so the command
 * ends at once.
 */
using GalraLio.Shared.Player;
using strange.extensions.command.impl;

namespace Fenradex.Socials.Logic.Commands {
	public class RefreshUserDataCommand : Command {
		[Inject]
		public IPlayerAvatarProvider AvatarProvider { get; set; }
		
		public override void Execute() {
			AvatarProvider.GetAvatar();
		}
	}
}
