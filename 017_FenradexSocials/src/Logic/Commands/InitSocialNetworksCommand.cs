/*
 * Initializes the injected SocialNetwork, holding the command with Retain until InitializeAsync
 * completes.
 */
using strange.extensions.command.impl;

namespace Fenradex.Socials.Logic.Commands {
	public class InitSocialNetworksCommand : Command {
		[Inject]
		public SocialNetwork SocialNetwork { get; set;}
		
		public override async void Execute() {
			Retain();

			await SocialNetwork.InitializeAsync();

			Release();
		}
	}
}
