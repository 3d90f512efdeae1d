/*
 * Shows the login window for the injected network, waits for the player's answer and records in
 * PlayerPrefs that the prompt was shown, so a logged-out player is asked only once. A valid
 * existing login skips the window; an invalid one clears the flag so the player is asked again.
 */
using System.Threading.Tasks;
using Fenradex.Socials.Views.Windows;
using strange.extensions.command.impl;
using GalraLio.Shared.Utils;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace Fenradex.Socials.Logic.Commands {
	public class PromptLoginToMainSocialNetworkCommand : Command {
		private readonly PlayerPrefsStoredValue<bool> loginAlreadyPrompted =
			new PlayerPrefsStoredValue<bool>("fb.login.prompted");

		[Inject]
		public SocialNetwork Network { get; set; }

		[Inject]
		public UiBuilder UiBuilder { get; set; }

		public override async void Execute() {
			Retain();

			if (Network.IsLoggedIn) {
				Debug.Log($"Facebook is logged in");
				if (await Network.ValidateLogin()) {
					Release();
					return;
				}
				Debug.Log($"Facebook is NOT validated");

				// prompt once again in case of token expiration
				loginAlreadyPrompted.Value = false;
			} else if (loginAlreadyPrompted.Value) {
				Release();
				return;
			}

			// The window sets this result when the player logs in or continues as guest; the
			// command stays retained until then.
			var loginResult = new TaskCompletionSource<bool>();
			UiBuilder.CreateWindowWithOptions<LoginToNetworkStartupWindow>(new LoginToNetworkWindowOptions {
				Network = Network,
				LoginResult = loginResult
			});

			await loginResult.Task;
			loginAlreadyPrompted.Value = true;

			Release();
		}
	}
}
