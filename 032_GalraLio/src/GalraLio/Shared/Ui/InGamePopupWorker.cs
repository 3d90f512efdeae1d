/*
 * Shows short-lived canvas popups from pooled instances. Floating popups spawn under this object,
 * take the given text, rise and fade, then despawn when the fade ends; small reward popups spawn
 * under a given parent and despawn through the callback passed to their Hide.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using JetBrains.Annotations;
using strange.extensions.mediation.api;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.View.Rewards;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.Shared.Pooling;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Utils;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace GalraLio.Shared.Ui
{
    public class InGamePopupWorker : InjectableView<InGamePopupWorker>
    {
        [Inject] public IPooler Pooler { get; set; }
        
        [EditorAssigned, SerializeField] RewardsPopUp rewardsPopUp;
        
        public void ShowFloatingPopup<T>(T prefab, Vector3 position, string text) where T : Component
        {
            // The world position is turned into a screen point before delegating.
            ShowFloatingPopupOverScreenPoint(prefab, position.ToScreenPoint(), text);
        }
        
        public void ShowFloatingPopupOverScreenPoint<T>(T prefab, Vector2 screenPoint, string text) where T : Component
        {
            T popup = Pooler.Spawn(prefab, transform);
            popup.transform.localPosition = gameObject.CanvasPoint(screenPoint);
            popup.GetComponentInChildren<Text>().text = text;

            CanvasGroup popupCanvasGroup = popup.gameObject.GetComponent<CanvasGroup>();
            popup.transform
                .DOLocalMoveY(180, .5f)
                .SetRelative();

            // Alpha is reset because a reused pooled popup was despawned fully faded. The fade
            // runs from 0.3s to 0.6s, after the 0.5s, 180-unit rise has finished, so despawning
            // never cuts the movement short.
            popupCanvasGroup.alpha = 1;
            popupCanvasGroup
                .DOFade(0, .3f)
                .SetDelay(.3f)
                .OnComplete(() => { Pooler.Despawn(popup); });
        }

        
        public void ShowSmallRewardsPopUp(Transform parent, Reward reward)
        {
            RewardsPopUp popup = Pooler.Spawn(rewardsPopUp, null);
            // Reparenting with worldPositionStays false keeps the prefab's local layout under the
            // new parent.
            popup.transform.SetParent(parent, false);
            popup.Init(reward);
            popup.Hide(() => { Pooler.Despawn(popup); });
        }
    }
}
