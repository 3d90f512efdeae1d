/*
 * Starts the injected name provider's Init; without Retain, the command completes before Init
 * finishes.
 */
using Fenradex.Player;
using strange.extensions.command.impl;

namespace Fenradex.Socials.Logic.Commands {
	public sealed class InitNameProviderCommand : Command {
		[Inject]
		public IPlayerNameProvider NameProvider { private get; set; }

		public override async void Execute() {
			await NameProvider.Init();
		}
	}
}
