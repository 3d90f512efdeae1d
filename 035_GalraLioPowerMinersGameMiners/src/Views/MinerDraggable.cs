/*
 * Lets the player drag a miner view across the UI and return it when the drop fails. StartDrag
 * caches the current parent, reparents the view under the drag parent given to Init, records the
 * pointer offset and dispatches MinerDragStarted. MoveTo eases toward the pointer. FinishDrag
 * offers the miner to an IMinerDragGoal; if there is none or it refuses, ResetMinersMovement is
 * dispatched, and this component tweens its own miner back to the cached parent before reattaching
 * it.
 */
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.Shared.Extensions;
using GalraLio.Shared.Views.UI;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class MinerDraggable : UiDraggable
    {
        private Transform draggingParent;
        private Transform cachedParent;
        private RectTransform rectTransform;
        private Vector3 touchOffset;
        private MinerView minerView;
        private Tween resetTween;

        [Inject]
        public ResetMinersMovement ResetMinersMovement { get; set; }
        
        [Inject]
        public TryMoveMiner TryMoveMiner { get; set; }
        
        [Inject]
        public MinerDragStarted MinerDragStarted { get; set; }

        public override Priority Priority => Priority.Lowest;

        public Miner Miner => minerView?.Miner;

        /// <summary>
        /// A drag is refused while the miner works or while the view is still under the drag
        /// parent, which stays true until the return tween finishes and reparents it.
        /// </summary>
        public override bool DragAllowed =>
            Miner.IsWorking == false && transform.parent != draggingParent;

        public override Direction GetHandledDirection()
        {
            return Direction.Up | Direction.Down | Direction.Left | Direction.Right;
        }

        protected override void Start()
        {
            base.Start();

            rectTransform = GetComponent<RectTransform>();
            minerView = GetComponent<MinerView>();

            // Only the draggable whose miner matches the dispatched one reacts to a reset.
            ResetMinersMovement.AddListenerWhen(miner => minerView.Miner == miner, OnResetMinersMovement);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            ResetMinersMovement?.RemoveListener(OnResetMinersMovement);
        }

        private void OnResetMinersMovement(Miner miner)
        {
            // Repeated resets are ignored while a return tween is still running.
            if(resetTween != null && resetTween.IsActive()) return;

            var cam = Camera.main;
            // Converts the cached parent's world position to screen space and then into the
            // current parent's local space, so that DOLocalMove aims at the cell. This relies on
            // StartDrag having set cachedParent.
            var uiWorldPointToScreenPoint = cam.WorldToScreenPoint(cachedParent.position);
            
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent.GetComponent<RectTransform>(),
                uiWorldPointToScreenPoint,
                cam,
                out var anchoredPosition);

            resetTween = transform.DOLocalMove(anchoredPosition, 0.3F).OnComplete(() => transform.SetParent(cachedParent));
        }

        public void Init(Transform dragParent)
        {
            draggingParent = dragParent;
        }

        protected override bool DragBlocked(IUiDragBlocker blocker)
        {
            return false;
        }

        public override Vector3 StartDrag(Vector3 point)
        {
            cachedParent = transform.parent;
            transform.SetParent(draggingParent);
            
            // Stores where inside the view the pointer grabbed it, so the view does not jump to
            // centre on the pointer.
            touchOffset = point - transform.position;
            
            MinerDragStarted.Dispatch(minerView.Miner, point);

            return point;
        }

        public override void MoveTo(Vector3 pointPosition, Vector3 offset, IUiDragGoal goal)
        {
            var targetPosition = pointPosition - touchOffset;

            // Covers 90% of the remaining distance per call; for example, a view 100 units from
            // the target ends 10 units away.
            rectTransform.position = Vector3.Lerp(transform.position, targetPosition, 0.9F);
        }

        public override void FinishDrag(IUiDragGoal goal)
        {
            var miner = minerView.Miner;

            // Anything other than an IMinerDragGoal that accepts the miner sends the view back
            // through ResetMinersMovement.
            if (!(goal is IMinerDragGoal minerGoal) || !minerGoal.InteractWith(miner)) 
            {
                ResetMinersMovement.Dispatch(miner);
            }
        }
    }
}
