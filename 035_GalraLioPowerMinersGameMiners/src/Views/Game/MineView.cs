/*
 * Mine scene view that turns taps on the mine into rewards with feedback, and lights a glow while
 * a temporary tap-earnings bonus runs. It also seats miner views on a fixed set of slot
 * transforms. Start builds the slot table and wires the listeners. PlaceMiner and RemoveMiner keep
 * the table in step as miners arrive and leave.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Miners.Resource;
using GalraLio.PowerMiners.Game.Miners.Sounds;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using JetBrains.Annotations;


namespace GalraLio.PowerMiners.Game.Miners.Views.Game
{
    public class MineView : View
    {
        [SerializeField, EditorAssigned] private Transform punchObject;
        [SerializeField, EditorAssigned] private Transform popUpAnchor;
        [SerializeField] private Button tapButton;
        [SerializeField, EditorAssigned] private GameObject bonusGlow;
        [Range(0.1f, 1), SerializeField, EditorAssigned] private float scaleCoefficient = 0.6f;
        [SerializeField, EditorAssigned] private List<Transform> positions;

        [Inject]
        public IMinesManager MinesManager { get; set; }
        [Inject]
        public MinerSounds MinerSounds { get; set; }
        [Inject]
        public Tapped Tapped { get; set; }
        [Inject]
        public LazyInject<InGamePopupWorker> InGamePopupWorker { get; set; }
        [Inject]
        public LazyInject<MineFxProvider> FxProvider { get; set; }
        [Inject]
        public BonusActivated BonusActivated { get; set; }
        [Inject]
        public BonusDeactivated BonusDeactivated { get; set; }
        [Inject]
        public IBonusActivator BonusActivator { get; set; }
        
        /// <summary>
        /// Maps each slot transform to the miner views seated there; once every slot is taken, a
        /// slot can hold several.
        /// </summary>
        private readonly IDictionary<Transform, List<MinerView>> minerPositions = new Dictionary<Transform, List<MinerView>>();

        protected override void Start()
        {
            base.Start();

            // Null entries in the serialized list are skipped, so they never become slots.
            foreach (var t in positions.Where(t => t != null))
            {
                minerPositions[t] = new List<MinerView>();
            }
                
            tapButton.onClick.AddListener(Tap);
            BonusActivated.AddListener(OnBonusChanged);
            BonusDeactivated.AddListener(OnBonusChanged);

            // Runs once with null arguments to set the glow for bonuses already active before this
            // view started.
            OnBonusChanged(null, null);
        }

        private void OnBonusChanged(Bonus b, GameParametersScope scope)
        {
            // The arguments are ignored and the glow is recomputed from all active bonuses. It
            // shows only for a non-permanent continuous TapEarnings bonus.
            bonusGlow.SetActive(BonusActivator.IsAnyActiveThat(bonus => bonus.Type == BonusType.TapEarnings 
                                                                        && bonus is ContinuousBonus {IsPermanent: false}));
        }

        public void Tap()
        {
            var mine = MinesManager.GetCurrentMine();
            var reward = mine.Tap();

            punchObject.Punch(1, 0.05f, 0.15f);
            InGamePopupWorker.Value.ShowSmallRewardsPopUp(popUpAnchor, mine.Resource.Icon(), reward.ToString());
            MinerSounds.OnMineTapped();
            Tapped.Dispatch(TapType.Mine);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            BonusActivated?.RemoveListener(OnBonusChanged);
            BonusDeactivated?.RemoveListener(OnBonusChanged);
        }

        public void PlaceMiner(MinerView view, Animated animated)
        {
            // A view already seated in any slot is left where it is.
            if (minerPositions.Any(tuple => tuple.Value.Contains(view))) return;
            
            var availablePositions = minerPositions
                .Where(tuple => !tuple.Value.Any())
                .Select(pair => pair.Key)
                .ToList();

            // Empty slots are preferred: with 3 slots and 2 occupied, the free one is picked. With
            // all 3 occupied, any of them can be picked and miners stack.
            if (!availablePositions.Any())
            {
                availablePositions = minerPositions.Select(pair => pair.Key).ToList();
            }
            
            var position = availablePositions.RandomElement();
            
            // The slot is recorded right away, before the deferred move, so later calls in the
            // same frame already see it as taken.
            minerPositions[position].Add(view);
            this.ExecuteInNextFrame(() =>
            {
                // Position is zeroed after SetParent, which keeps world transforms by default, so
                // the miner ends up centred on its slot.
                view.transform.localScale = Vector3.one * scaleCoefficient;
                view.transform.SetParent(position);
                view.transform.localPosition = Vector3.zero;
                
                if (animated)
                {
                    Instantiate(FxProvider.Value.Data.DropMinerFxPrefab, transform).transform.position = view.transform.position;
                    Instantiate(FxProvider.Value.Data.DropMinerHappyFxPrefab, transform).transform.position = view.transform.position;
                }
            });
        }

        public void RemoveMiner(MinerView view)
        {
            // FirstOrDefault yields a pair with a null list when the view is in no slot, so the
            // null-conditional turns removal into a no-op.
            minerPositions.FirstOrDefault(tuple => tuple.Value.Contains(view)).Value?.Remove(view);
        }
    }

    public class Tapped : Signal<TapType> {}
}
