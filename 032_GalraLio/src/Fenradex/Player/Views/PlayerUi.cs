/*
 * Two views keep the player's avatar and name on screen. Each one loads its value in Start,
 * reloads it whenever its provider raises Updated, and unsubscribes when destroyed. Loads are
 * async, so the value appears only when the provider's task completes.
 */
using strange.extensions.mediation.impl;
using GalraLio.Shared.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Fenradex.Player.Views
{
    [RequireComponent(typeof(Image))]
    public class PlayerAvatarIndicator : View
    {
        [Inject]
        public IPlayerAvatarProvider AvatarProvider { get; set; }

        protected override void Start()
        {
            base.Start();
            
            this.LoadImage();

            this.AvatarProvider.Updated += this.OnAvatarUpdated;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The null check covers a view that is destroyed before its provider was injected.
            if (this.AvatarProvider != null)
            {
                this.AvatarProvider.Updated -= this.OnAvatarUpdated;
            }
        }

        private void OnAvatarUpdated()
        {
            this.LoadImage();
        }

        private async void LoadImage()
        {
            var sprite = await this.AvatarProvider.GetAvatar();
            // A null sprite leaves the image that is already shown unchanged.
            if (sprite != null)
            {
                this.GetComponent<Image>().sprite = sprite;
            }
        }
    }
    
    [RequireComponent(typeof(TMP_Text))]
    public class PlayerNameIndicator : View
    {
        [Inject]
        public IPlayerNameProvider NameProvider { get; set; }

        protected override void Start()
        {
            base.Start();
            
            this.LoadName();

            this.NameProvider.Updated += this.OnNameUpdated;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.NameProvider.Updated -= this.OnNameUpdated;
        }

        private void OnNameUpdated()
        {
            this.LoadName();
        }

        private async void LoadName()
        {
            // The text component is captured before the await, and the loaded name is written to
            // it afterwards.
            var text = this.GetComponent<TMP_Text>();
            var name = await this.NameProvider.LoadName();
            text.SetText(name);
        }
    }
}
