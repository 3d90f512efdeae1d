/*
 * Shows a player's avatar on an Image, driven by the bound SocialNetworkId. An id set before
 * injection is kept in lastId, and Start applies it. After that, each new id stops any running
 * load. A null or empty id shows the default sprite; any other id starts a coroutine that polls
 * AvatarLoader's task every frame and assigns its sprite.
 */
using System.Collections;
using JetBrains.Annotations;
using GalraLio.MyGym.Core.Social;
using LanvoVel.Shared.Strange;
using UnityEngine;
using UnityEngine.UI;
using UnityWeld.Binding;
using strange.extensions.mediation.impl;

namespace GalraLio.PowerMiners.Leaderboards.View
{
    [Binding]
    public sealed class LeaderboardAvatarView : strange.extensions.mediation.impl.View
    {
        [SerializeField] [EditorAssigned] private Sprite defaultSprite;
        [SerializeField] [EditorAssigned] private Image avatar;
        
        [Inject]
        public AvatarLoader AvatarLoader { private get; set; }

        [Inject]
        public ICoroutineProvider CoroutineProvider { private get; set; }
        
        [Binding]
        public string SocialNetworkId { get => string.Empty; set => SetAvatar(value); }
        
        private string lastId;
        private Coroutine coroutine;
        
        protected override void Start()
        {
            base.Start();
            SetAvatar(lastId);
        }

        protected override void OnDestroy()
        {
            // The coroutine runs on CoroutineProvider rather than on this view, so destroying the
            // view does not end it by itself.
            if (coroutine != null)
            {
                CoroutineProvider.StopCoroutine(coroutine);
            }
            
            base.OnDestroy();
        }

        private void SetAvatar(string id)
        {
            // Before injection AvatarLoader is null, so the id is stored for Start to replay.
            if (AvatarLoader == null)
            {
                lastId = id;

                return;
            }
            
            // Stopping the previous load keeps a late result for an old id from overwriting the
            // new avatar.
            if (coroutine != null)
            {
                CoroutineProvider.StopCoroutine(coroutine);
            }

            if (string.IsNullOrEmpty(id))
            {
                avatar.sprite = defaultSprite;

                return;
            }

            coroutine = CoroutineProvider.StartCoroutine(LoadAndSetAvatar(id));
        }

        private IEnumerator LoadAndSetAvatar(string id)
        {
            var task = AvatarLoader.GetAvatarAsync(id);

            while (!task.IsCompleted)
            {
                yield return null;
            }

            // The Unity object truth test makes a null or destroyed sprite fall back to
            // defaultSprite.
            avatar.sprite = task.Result ? task.Result : defaultSprite;
        }
    }
}
