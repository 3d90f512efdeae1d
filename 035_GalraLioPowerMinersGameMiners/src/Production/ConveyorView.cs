/*
 * Drives the on-screen conveyor of the current mine. Once the game has started, it subscribes to
 * that mine's conveyor and to the bonus and storage signals. Whenever storage changes, it updates
 * the storage text and the speed of the belt animations. When the conveyor processes coins, it
 * grants the reward and shows a popup. A tap plays effects, taps the conveyor and dispatches the
 * tap signal. Switching mines drops every subscription and repeats the game-start setup, so the
 * view follows the new current mine.
 */
using System.Collections.Generic;
using Fenradex.Game.Flow;
using DG.Tweening;
using JetBrains.Annotations;
using Shared.Utils;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Miners.Resource;
using GalraLio.PowerMiners.Game.Miners.Sounds;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;
using TMPro;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Production
{
    public class ConveyorView : InjectableView<ConveyorView>
    {
        /// <summary>
        /// The x and y values are the animator speeds used at conveyor level 0 and at its maximum
        /// level, whenever storage is not empty.
        /// </summary>
        [SerializeField, EditorAssigned, MinMaxSlider(0f, 8f)]
        private Vector2 speedRange;

        [SerializeField, EditorAssigned, Range(0.1f, 1f)]
        private float scale = 0.5f;

        [SerializeField, EditorAssigned] private Transform point;
        [SerializeField, EditorAssigned] private TMP_Text storageIndicator;
        [SerializeField, EditorAssigned] private Transform punchObject;
        [SerializeField, EditorAssigned] private Transform smokeOrigin;
        [SerializeField, EditorAssigned] private Transform popUpAnchor;

        [SerializeField, EditorAssigned] private GameObject bonusGlow;

        [Header("Animation")]
        [SerializeField, EditorAssigned]
        private List<Animator> conveyorAnimators;

        [SerializeField] private GameObject tapFx;
        [SerializeField] private Image resourceIcon;
        
        [Inject] public MinerSounds MinerSounds { get; set; }

        [Inject] public GameStartedAwaiter GameStartedAwaiter { get; set; }
        [Inject] public LazyInject<InGamePopupWorker> PopUpWorker { get; set; }
        [Inject] public IRewarder Rewarder { get; set; }
        [Inject] public ConveyorStorageAmountChanged ConveyorStorageAmountChanged { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public MineSwitched MineSwitched { get; set; }
        [Inject] public BonusActivated BonusActivated { get; set; }
        [Inject] public BonusDeactivated BonusDeactivated { get; set; }
        [Inject] public IBonusActivator BonusActivator { get; set; }
        [Inject] public Tapped Tapped { private get; set; }

        /// <summary>
        /// This is the conveyor whose CoinsProcessing event is currently subscribed. It is set in
        /// OnGameStarted, so a mine switch arriving before the game starts would dereference null.
        /// </summary>
        private MineConveyor conveyor;

        public Vector3 GetMinerGoalPosition()
        {
            return point.position;
        }

        protected override void Start()
        {
            base.Start();
            // The setup waits for game start because it reads the current mine from MinesManager.
            GameStartedAwaiter.OnGameStarted(OnGameStarted);
            MineSwitched.AddListener(OnMineSwitched);
        }

        /// <summary>
        /// Removing every listener before calling OnGameStarted again keeps the handlers from being
        /// added twice, which would double each reward and popup.
        /// </summary>
        private void OnMineSwitched(Mine _)
        {
            BonusActivated?.RemoveListener(OnBonusChanged);
            BonusDeactivated?.RemoveListener(OnBonusChanged);
            ConveyorStorageAmountChanged.RemoveListener(UpdateIndicator);

            conveyor.CoinsProcessing -= ConveyorOnCoinsProcessed;

            OnGameStarted();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The null checks cover injections and a start-up that never completed, because
            // OnDestroy can run without OnGameStarted having run.
            MineSwitched?.RemoveListener(OnMineSwitched);
            BonusActivated?.RemoveListener(OnBonusChanged);
            BonusDeactivated?.RemoveListener(OnBonusChanged);
            ConveyorStorageAmountChanged?.RemoveListener(UpdateIndicator);

            if (conveyor != null)
                conveyor.CoinsProcessing -= ConveyorOnCoinsProcessed;
        }

        /// <summary>
        /// The glow shows only while some temporary ConveyorSpeed continuous bonus is active, and
        /// permanent ones are ignored. Both parameters go unused, which is why OnGameStarted can
        /// call it with nulls to set the initial state.
        /// </summary>
        private void OnBonusChanged(Bonus b, GameParametersScope scope)
        {
            bonusGlow.SetActive(BonusActivator.IsAnyActiveThat(bonus =>
                    bonus.Type == BonusType.ConveyorSpeed
                    && bonus is ContinuousBonus continuousBonus
                    && !continuousBonus.IsPermanent
            ));
        }

        private void OnGameStarted()
        {
            BonusActivated.AddListener(OnBonusChanged);
            BonusDeactivated.AddListener(OnBonusChanged);

            resourceIcon.sprite = MinesManager.GetCurrentMine().Resource.Icon();
            ConveyorStorageAmountChanged.AddListener(UpdateIndicator);

            conveyor = MinesManager.GetCurrentMine().Conveyor;
            conveyor.CoinsProcessing += ConveyorOnCoinsProcessed;

            // Calling this right away shows the stored amount without waiting for the first change
            // signal.
            UpdateIndicator(conveyor.Storage);
            OnBonusChanged(null, null);
        }

        /// <summary>
        /// The callback runs only after the reward has been given and the popup requested.
        /// </summary>
        private void ConveyorOnCoinsProcessed(CurrencyReward rwrd, System.Action callback)
        {
            punchObject.Punch(1f, 0.03f, 0.13f);

            Rewarder.GiveReward(new RewardOptions
            {
                Reward = rwrd,
                PopUp = OptionalPosition.Empty,
                Particles = OptionalPosition.Empty
            });

            PopUpWorker.Value.ShowSmallRewardsPopUp(popUpAnchor, rwrd);
            
            callback?.Invoke();
        }

        //invoked by button click
        [UsedImplicitly]
        public void Tap()
        {
            // The effect is parented to this view but is placed at the smoke origin.
            Instantiate(tapFx, transform, false).transform.position = smokeOrigin.position;
            MinesManager.GetCurrentMine().Conveyor.Tap();
            punchObject.Punch(1f, 0.15f, 0.15f);
            MinerSounds.OnConveyorTapped();
            Tapped.Dispatch(TapType.Conveyor);
        }

        /// <summary>
        /// Zero storage stops the belt animations. Any other amount interpolates the speed linearly
        /// by conveyor level. For example, level 3 of 10 with a range of (1, 5) gives 0.3 × 4 + 1 =
        /// 2.2. The float cast prevents integer division, which would give 0 below the maximum
        /// level.
        /// </summary>
        private void UpdateIndicator(Amount amount)
        {
            // This local reads the current mine's conveyor afresh and hides the field of the same
            // name.
            var conveyor = MinesManager.GetCurrentMine()?.Conveyor;
            const string animatorKey = "Speed";
            if (amount == 0)
            {
                conveyorAnimators.ForEach(animator => animator.SetFloat(animatorKey, 0f));
            }
            else
            {
                conveyorAnimators.ForEach(animator => animator.SetFloat(animatorKey, (float) conveyor.Level / conveyor.MaxLevel * (speedRange.y - speedRange.x) + speedRange.x));
            }
            storageIndicator.text = amount.ToString();
        }
    }
}
