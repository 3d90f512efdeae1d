/*
 * Scene view for one Miner. Init must run before Start, because Start loads the portrait for the
 * miner's level and its mine's index through the MinerPortraitSwitcher found in Awake.
 * OnMovedToWork and OnMinerStoppedWorking toggle raycasts on the clickable image and raise the
 * matching events. Remove unregisters the view from the provider before destroying it.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using GalraLio.Shared.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class MinerView : View
    {
        public Miner Miner { get; private set; }

        [EditorAssigned]
        [SerializeField]
        private Image clickable;

        public event Action StartedWorking;
        public event Action FinishedWorking;
        private Tween scaleTween;

        private MinerPortraitSwitcher switcher;
        
        [Inject]
        public IMinerViewProvider MinerViewProvider { get; set; }

        /// <summary>
        /// Valid only after Awake has found the switcher.
        /// </summary>
        public MinerPortrait Portrait => switcher.Portrait;
        
        protected override void Awake()
        {
            base.Awake();
            switcher = GetComponentInChildren<MinerPortraitSwitcher>();
        }

        public void Init(Miner miner)
        {
            Miner = miner;
        }

        protected override void Start()
        {
            base.Start();
            switcher.LoadPortraitForLevel(Miner.Level, Miner.Cell.Mine.Index);
        }

        public void Remove()
        {
            MinerViewProvider.UnregisterView(this);
            Destroy(gameObject);
        }

        [PublicAPI]
        public void OnMovedToWork()
        {
            clickable.raycastTarget = false;
            StartedWorking?.Invoke();
            // Stops a pending pop-in so that it no longer scales the view once it has been placed
            // in the mine.
            scaleTween?.Kill();
        }

        public void PlayStartAnimation()
        {
            // From() tweens from zero up to the current scale in 0.15 s, with the OutBack
            // overshoot.
            scaleTween = transform.DOScale(Vector3.zero, 0.15f).From().SetEase(Ease.OutBack);
        }


        [PublicAPI]
        public void OnMinerStoppedWorking()
        {
            clickable.raycastTarget = true;
            FinishedWorking?.Invoke();
        }
    }
}
