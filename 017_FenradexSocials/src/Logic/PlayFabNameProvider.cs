/*
 * Keeps the player's display name in PlayFab, with a cached copy in userName. Init fills an empty
 * stored name with the social network's name when logged in, or with a generated guest name
 * otherwise. Linking a new account pushes the network name, and a full game reload re-reads the
 * stored one. Every write passes the validator and raises Updated only when the name changes.
 */
using System;
using System.Threading.Tasks;
using Fenradex.Player;
using GalraLio.PlayFabCustom;
using GalraLio.PowerMiners.Game.Flow;
using LanvoVel.Player.Saves;
using UnityEngine;

namespace Fenradex.Socials.Logic {
    internal sealed class PlayFabNameProvider : IPlayerNameProvider {
        private string userName;

        [Inject]
        public SessionData Session { private get; set; }

        [Inject]
        public SocialNetwork SocialNetwork { private get; set; }
        
        [Inject]
        public SocialNetworkLinkedNewAccount SocialNetworkLinkedNewAccount { private get; set; }

        [Inject]
        public ReloadGameCompletely ReloadGameCompletely { private get; set; }

        [Inject]
        public IPlayerNameValidator NameValidator { private get; set; }

        public event Action Updated;

        [PostConstruct]
        public void PostConstruct() {
            ReloadGameCompletely.AddListener(OnReloadGameCompletely);
            SocialNetworkLinkedNewAccount.AddListener(OnSocialNetworkLinkedNewAccount);
        }

        private async void OnSocialNetworkLinkedNewAccount() {
            var userData = await SocialNetwork.GetUserDataAsync();
            await UpdateName(userData.name);
        }

        private async void OnReloadGameCompletely() {
            userName = await PlayFabAsync.GetDisplayName();
        }

        public async Task Init() {
            try {
                userName = await PlayFabAsync.GetDisplayName();
                // An empty stored name means none has been set yet; only then is a name chosen and
                // written.
                if (string.IsNullOrEmpty(userName)) {
                    if (!SocialNetwork.IsLoggedIn) {
                        var name = CreateDefaultName();
                        await UpdateName(name);
                    } else {
                        var userData = await SocialNetwork.GetUserDataAsync();
                        await UpdateName(userData.name);    
                    }
                }
            }
            catch (Exception e) {
                userName = CreateDefaultName();
            }
        }

        public async Task<string> LoadName() {
            if (!string.IsNullOrEmpty(userName)) {
                return userName;
            }

            // With nothing cached, the remote name is fetched and cached as it comes back, even
            // when empty.
            var name = await PlayFabAsync.GetDisplayName();
            return userName = name;
        }

        public async Task<UpdateNameResult> UpdateName(string name) {
            var res = await NameValidator.Validate(name);
            if (!res.IsSuccessful) {
                return res;
            }

            if (userName == name) {
                return res;
            }

            await PlayFabAsync.UpdateDisplayName(name);
            userName = name;
            Updated?.Invoke();

            return res;
        }

        /// <summary>
        /// A hash of 1234567 gives 34567 and "Guest34567"; a remainder of -42 gives "Guest42". A
        /// missing session or id yields an empty string, which the bound validator rejects in
        /// UpdateName.
        /// </summary>
        private string CreateDefaultName() {
            var hc = Session?.Id?.GetHashCode();
            hc %= 100000;
            
            if (!hc.HasValue) {
                return string.Empty;
            }
            
            return $"Guest{Mathf.Abs(hc.Value)}";
        }
    }
}
