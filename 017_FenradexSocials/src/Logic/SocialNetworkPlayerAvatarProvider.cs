/*
 * Resolves the player's avatar from a key stored in PlayFab as the display URL, cached in
 * userAvatarUrl, and passes that key to AvatarLoader, which asks the social network for the
 * texture. When no key is stored and the player is logged in, Init and a full game reload store
 * the network's user id as the key; linking a new account stores it unconditionally. Updated fires
 * only when the stored key changes.
 */
using System;
using System.Threading.Tasks;
using GalraLio.MyGym.Core.Social;
using GalraLio.PlayFabCustom;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.Shared.Player;
using UnityEngine;

namespace Fenradex.Socials.Logic {
    public class SocialNetworkPlayerAvatarProvider : IPlayerAvatarProvider {
        private string userAvatarUrl;

        [Inject]
        public SocialNetwork SocialNetwork { private get; set; }
        [Inject]
        public AvatarLoader AvatarLoader { private get; set; }
        [Inject]
        public SocialNetworkLinkedNewAccount SocialNetworkLinkedNewAccount { private get; set; }
        [Inject]
        public ReloadGameCompletely ReloadGameCompletely { private get; set; }

        public event Action Updated;

        [PostConstruct]
        public void PostConstruct() {
            SocialNetworkLinkedNewAccount.AddListener(OnSocialNetworkLinkedNewAccount);
            ReloadGameCompletely.AddListener(OnReloadGameCompletely);
        }

        private async void OnSocialNetworkLinkedNewAccount() {
            var userData = await SocialNetwork.GetUserDataAsync();
            await UpdateAvatarUrl(userData);
        }

        private async void OnReloadGameCompletely() {
            await CheckAvatarUrlAndIfEmptyUpdate();
        }

        public async Task Init() {
            await CheckAvatarUrlAndIfEmptyUpdate();
        }

        public async Task<Sprite> GetAvatar() {
            var url = await GetAvatarUrl();
            if (string.IsNullOrEmpty(url)) {
                return null;
            }
            
            return await AvatarLoader.GetAvatarAsync(url);
        }

        /// <summary>
        /// A cached non-empty value returns without a call; a PlayFab error leaves the cache
        /// unchanged and returns it, so callers get null or empty and treat it as no avatar.
        /// </summary>
        private async Task<string> GetAvatarUrl() {
            if (!string.IsNullOrEmpty(userAvatarUrl)) {
                return userAvatarUrl;
            }
            
            try {
                userAvatarUrl = await PlayFabAsync.GetDisplayUrl();
            }
            catch (PlayFabException) {
                return userAvatarUrl;
            }

            return userAvatarUrl;
        }

        private async Task CheckAvatarUrlAndIfEmptyUpdate() {
            var dbUrl = await GetAvatarUrl();
            if (!string.IsNullOrEmpty(dbUrl)) {
                return;
            }

            if (!SocialNetwork.IsLoggedIn) {
                return;
            }

            var userData = await SocialNetwork.GetUserDataAsync();
            await UpdateAvatarUrl(userData);
        }

        private async Task UpdateAvatarUrl(UserData userData) {
            if (userData == null) {
                return;
            }

            // The stored value is the network user id, not a URL; GetAvatar later hands it to
            // AvatarLoader as the id.
            var url = userData.userId;

            // An unchanged id skips the remote write and the Updated event.
            if (userAvatarUrl == url) {
                return;
            }

            await PlayFabAsync.UpdateDisplayUrl(url);
            userAvatarUrl = url;
            Updated?.Invoke();
        }
    }
}
