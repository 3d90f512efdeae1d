/*
 * Acts as a drop target that recycles a dragged miner after the player confirms in a
 * DeleteMinerWindow. Hovering enlarges and recolors the icon. Dropping opens the confirmation and
 * resets the hover look, and the miner stays in place until the window resolves the shared
 * TaskCompletionSource.
 */
using DG.Tweening;
using JetBrains.Annotations;
using System;
using System.Threading.Tasks;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Views.UI;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    public class MinerRecycleView : strange.extensions.mediation.impl.View, IMinerDragGoal
    {
        [SerializeField, EditorAssigned]
        private Color selectedColor;

        [SerializeField, EditorAssigned]
        private Image recycle;

        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public MinerRestrictions MinerRestrictions { get; set; }
        [Inject] public UiBuilder UiBuilder { get; set; }

        private Tween scaleTween;
        private Color originalColor;

        public bool InteractWith(Miner miner)
        {
            if (MinerRestrictions.RecyclingForbidden)
            {
                return false;
            }

            AskConfirm(miner);
            OnElementExit();
            // Returns false on both paths. Any recycling happens later in AskConfirm, once the
            // window reports a choice.
            return false;
        }

        private async void AskConfirm(Miner miner)
        {
            var userChoiceTask = new TaskCompletionSource<bool>();
            var windowOptions = new DeleteMinerWindowOptions
            {
                UsersChoice = userChoiceTask
            };

            UiBuilder.CreateWindowWithOptions<DeleteMinerWindow>(windowOptions);

            var confirm = await userChoiceTask.Task;

            if (confirm)
            {
                // The current mine is read after the await, so the recycle goes to whichever mine
                // is current when the player confirms.
                MinesManager.GetCurrentMine().Recycle(miner);
            }
        }

        public void OnElementEnter()
        {
            // Grows to 1.25 times its size over 0.15 seconds with an overshooting ease. The color
            // seen on entry is kept so that exit can restore it.
            scaleTween = transform.DOScale(Vector3.one * 1.25f, 0.15f)
                .SetEase(Ease.OutBack);
            originalColor = recycle.color;
            recycle.color = selectedColor;
        }

        public void OnElementExit()
        {
            scaleTween?.Kill();
            transform.localScale = Vector3.one;
            recycle.color = originalColor;
        }

        public float AttractionFor(UiDraggable draggable)
        {
            return 1f;
        }

        public float Attraction => 1f;
    }
}
