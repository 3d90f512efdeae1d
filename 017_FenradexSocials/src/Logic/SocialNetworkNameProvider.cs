/*
 * Reads the player name straight from the social network without storing it: logged-in players get
 * the network's name, others a guest name built from the session id hash. It cannot rename
 * players, does no Init work, and raises Updated after each login signal once the name has been
 * reloaded.
 */
using System;
using System.Threading.Tasks;
using Fenradex.Player;
using LanvoVel.Player.Saves;
using UnityEngine;

namespace Fenradex.Socials.Logic {
	internal sealed class SocialNetworkNameProvider : IPlayerNameProvider {

		[Inject]
		public SessionData Session { get; set; }

		public event Action Updated;

		[Inject]
		public SocialNetwork SocialNetwork { get; set; }
		[Inject]
		public SocialNetworkLoggedIn SocialNetworkLoggedIn { get; set; }

		[PostConstruct]
		public void PostConstruct()
		{
			SocialNetworkLoggedIn.AddListener(OnSocialNetworkLoggedIn);
		}

		private async void OnSocialNetworkLoggedIn(SocialNetwork network) {
			await LoadName();
			
			Updated?.Invoke();
		}

		public async Task<string> LoadName() {
            if (!SocialNetwork.IsLoggedIn) {
                return $"Guest#{Mathf.Abs(Session.Id.GetHashCode() % 100000)}";
            }

            var data = await SocialNetwork.GetUserDataAsync();
			return data.name;
		}

		public Task<UpdateNameResult> UpdateName(string name) {
			throw new NotSupportedException();
		}

		public async Task Init() { }
	}
}
