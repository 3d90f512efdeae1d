/*
 * Starts the injected avatar provider's Init; without Retain, the command completes before that
 * await finishes.
 */
using strange.extensions.command.impl;
using GalraLio.Shared.Player;

namespace Fenradex.Socials.Logic.Commands {
	public sealed class InitAvatarProviderCommand : Command {
		[Inject]
		public IPlayerAvatarProvider AvatarProvider { private get; set; }

		public override async void Execute() {
			await AvatarProvider.Init();
		}
	}
}
