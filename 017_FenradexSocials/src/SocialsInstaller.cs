/*
 * Registers the socials module's bindings once base binding is done: one shared Facebook network,
 * the avatar loader, the PlayFab-backed name and avatar providers, the authenticator, the local
 * name validator and both socials signals, each as a singleton. Its logic initializer has no
 * preparation work.
 */
using Fenradex.Player;
using Fenradex.Socials.Auth;
using Fenradex.Socials.Facebook;
using Fenradex.Socials.Logic;
using GalraLio.Modules;
using GalraLio.MyGym.Core.Social;
using GalraLio.Shared.Core;
using GalraLio.Shared.Localization;
using UnityEngine;

namespace Fenradex.Socials {
	public class SocialsInstaller : AddonInstaller {
		public override string Name => "Fenradex.Socials";

		protected override void ExecuteAfterBind() {
			base.ExecuteAfterBind();

			// Every SocialNetwork injection in commands, views and providers receives this one
			// FacebookNetwork instance, so they share its login state.
			InjectionBinder.Bind<SocialNetwork>().To<FacebookNetwork>().ToSingleton();
			InjectionBinder.Bind<AvatarLoader>().To<AvatarLoader>().ToSingleton();
			
			InjectionBinder.Bind<GalraLio.Shared.Player.IPlayerAvatarProvider>().To<SocialNetworkPlayerAvatarProvider>()
				.ToSingleton();
			InjectionBinder.Bind<Fenradex.Player.IPlayerNameProvider>().To<PlayFabNameProvider>().ToSingleton();
			InjectionBinder.Bind<Fenradex.Auth.IAuthenticator>().To<PlayFabAuthenticator>().ToSingleton();
			InjectionBinder.Bind<IPlayerNameValidator>().To<PlayFabLocalNameValidator>().ToSingleton();

			InjectionBinder.Bind<SocialNetworkLoggedIn>().ToSingleton();
			InjectionBinder.Bind<SocialNetworkLinkedNewAccount>().ToSingleton();
		}

		private class Installer : ILogicComponentInitializer {
			#region ILogicComponentInitializer implementation

			public void Prepare() { }

			#endregion
		}

		#region Implementation of IInstaller

		public override ILogicComponentInitializer LogicInitializer => new Installer();

		#endregion
	}
}
