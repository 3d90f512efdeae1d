/*
 * Shows pooled UI popups under this view. Floating popups are spawned at a canvas point, given
 * their text, drift upward and fade out, then go back to the pooler; reward popups are spawned
 * under a given parent, initialized, and despawned once their Hide animation calls back.
 */
using DG.Tweening;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.View.Rewards;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Components;
using GalraLio.Shared.Pooling;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    public class InGamePopupWorker : InjectableView<InGamePopupWorker>
    {
        [SerializeField] 
        [JetBrains.Annotations.EditorAssigned]
        private RewardsPopUp rewardsPopUp;
        
        [Inject] public IPooler Pooler { get; set; }
        
        public void ShowFloatingPopup<T>(T prefab, Vector3 position, string text)
            where T : Component
        {
            this.ShowFloatingPopupOverScreenPoint<T>(prefab, position.ToScreenPoint(), text);
        }

        public void ShowFloatingPopupOverScreenPoint<T>(T prefab, Vector2 screenPoint, string text)
            where T : Component
        {
            T popup = Pooler.Spawn<T>(prefab, transform);
            popup.transform.localPosition = gameObject.CanvasPoint(screenPoint);
            // The prefab needs a Text among its children and a CanvasGroup on its root object.
            popup.GetComponentInChildren<Text>().text = text;
            CanvasGroup canvasGroup = popup.gameObject.GetComponent<CanvasGroup>();
            // SetRelative makes 180 an upward offset from the spawn point, reached in 0.5 seconds.
            popup.transform.DOLocalMoveY(180, 0.5f).SetRelative();
            // A despawned popup was left at alpha 0 by its last fade, so a reused one must be made
            // visible again; the fade then runs from 0.3 to 0.6 seconds.
            canvasGroup.alpha = 1;
            canvasGroup.DOFade(0, 0.3f).SetDelay(0.3f).OnComplete(() => { Pooler.Despawn(popup); });
        }
        
        public void ShowSmallRewardsPopUp(Transform parent, Reward reward)
        {
            RewardsPopUp popup = Pooler.Spawn(rewardsPopUp, parent);
            popup.Init(reward);
            popup.Hide(() => { Pooler.Despawn(popup); });
        }
        
        public void ShowSmallRewardsPopUp(Transform parent, Sprite icon, string text, int particles = 0)
        {
            RewardsPopUp popup = Pooler.Spawn(rewardsPopUp, parent);
            popup.Init(icon, text, particles);
            popup.Hide(() => { Pooler.Despawn(popup); });            
        }
    }
}
