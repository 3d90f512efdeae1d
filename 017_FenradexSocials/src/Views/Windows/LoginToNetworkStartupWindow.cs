/*
 * Startup window whose buttons answer the login prompt. Login tries the network and reports true
 * only on LoggedInAndSynced, the guest button reports false, and both close the window; the
 * privacy button opens the policy URL from app settings.
 */
using JetBrains.Annotations;
using GalraLio.Shared.Core;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace Fenradex.Socials.Views.Windows {
	public class LoginToNetworkStartupWindow : Window<LoginToNetworkWindowOptions> {
		[SerializeField]
		private GameObject loginPanel;

		[Inject]
		public AppSettings AppSettings { get; set; }

		protected override LoginToNetworkWindowOptions DefaultOptions => new LoginToNetworkWindowOptions();

		protected override void Prepare() { }

		[UsedImplicitly]
		public async void Login() {
			loginPanel.SetActive(false);

			var state = await Options.Network.Login();
			// This resumes the awaiting prompt command.
			Options.LoginResult.SetResult(state == SocialNetworkState.LoggedInAndSynced);

			Close();
		}

		[UsedImplicitly]
		public void ContinueAsGuest() {
			loginPanel.SetActive(false);

			Options.LoginResult.SetResult(false);

			Close();
		}

		[UsedImplicitly]
		public void ShowPrivacyPolicy() {
			Application.OpenURL(AppSettings.Data.PrivacyPolicy);
		}
	}
}
