/*
 * Button that links the player's social network account and hides itself once the player is logged
 * in. While it connects, saving is blocked for the SocialNetworkConnecting context. A failed login
 * shows the button again; a successful one syncs with the remote account and reloads the whole
 * game when that sync returns true.
 */
using Fenradex.Auth;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Flow;
using UnityEngine;
using UnityEngine.UI;

namespace Fenradex.Socials.Views {
    [RequireComponent(typeof(Button))]
    public class LinkFacebookButton : strange.extensions.mediation.impl.View {
        [Inject]
        public SocialNetwork SocialNetwork { get; set; }
        [Inject]
        public IAuthenticator Authenticator { get; set; }
        [Inject]
        public ReloadGameCompletely ReloadGameCompletely { get; set; }
        [Inject]
        public ChangeSaveBehaviour ChangeSaveBehaviour { get; set; }

        protected override void Start() {
            base.Start();

            if (SocialNetwork.IsLoggedIn) {
                gameObject.SetActive(false);
                return;
            }

            GetComponent<Button>().onClick.AddListener(Connect);
        }

        private async void Connect() {
            // Saving is blocked before the first await, and each return path below dispatches
            // Allow for the same context.
            ChangeSaveBehaviour.Dispatch(SaveBehaviour.Cancel, SaveBlockingContext.SocialNetworkConnecting);
            gameObject.SetActive(false);

            if (await SocialNetwork.Login() != SocialNetworkState.LoggedInAndSynced) {
                gameObject.SetActive(true);
                ChangeSaveBehaviour.Dispatch(SaveBehaviour.Allow, SaveBlockingContext.SocialNetworkConnecting);
                return;
            }
            
            if (await Authenticator.SyncWithRemote()) {
                ReloadGameCompletely.Dispatch();
            }
            
            ChangeSaveBehaviour.Dispatch(SaveBehaviour.Allow, SaveBlockingContext.SocialNetworkConnecting);
        }
    }
}
