/*
 * One cell of the mine grid that can hold a crate or a miner and serves as a drop goal for dragged
 * miners. InitWith binds the MineCell model, which UnblockCell, AllowToPurchase and TryBuyCell
 * then read, so it must run first. Purchases and miner moves are dispatched as TryPurchaseCell and
 * TryMoveMinerToCell signals; the view itself shows state: the purchased image, the purchase
 * indicator, the selection highlight, the miner view and a placeholder for it.
 */
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using strange.extensions.mediation.impl;
using Fenradex.Core.Features;
using Fenradex.Game.Flow;
using DG.Tweening;
using GalraLio.Shared.Views.UI;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    public class MineCellView : View, IMinerDragGoal
    {
        [Inject] public LazyInject<MinersPrefabsProvider> MinersPrefabsProvider { get; set; }
        [Inject] public IMinerViewProvider MinerViewProvider { get; set; }
        [Inject] public TryPurchaseCell TryPurchaseCell { get; set; }
        [Inject] public TryMoveMinerToCell TryMoveMinerToCell { get; set; }
        [Inject] public GameStartedAwaiter GameStarted { private get; set; }
        [Inject] public IFeatureSet FeatureSet { private get; set; }

        [SerializeField]
        [JetBrains.Annotations.EditorAssigned]
        private int id;

        [SerializeField]
        [JetBrains.Annotations.EditorAssigned]
        private Image purchased;

        [SerializeField]
        [JetBrains.Annotations.EditorAssigned]
        private PurchaseCellIndicator purchase;

        [SerializeField]
        [JetBrains.Annotations.EditorAssigned]
        private Transform crateAnchor;

        [SerializeField]
        [JetBrains.Annotations.EditorAssigned]
        private Transform minerAnchor;

        [SerializeField]
        [JetBrains.Annotations.EditorAssigned]
        private GameObject select;
        
        [SerializeField]
        [JetBrains.Annotations.EditorAssigned]
        private Transform rewardPopUpsAnchor;
        
        public int Id => id;
        public MineCell Cell { get; private set; }
        public Transform RewardsPopUpAnchor => rewardPopUpsAnchor;
        private CrateView crateView;
        public MinerView MinerView { get; private set; }
        private MinerViewPlaceholder placeholder;

        protected override void Awake()
        {
            base.Awake();
            // Names the object after its inspector id; for example, id 3 gives "Cell #3".
            name = $"Cell #{id}";
        }

        public void UpdateCellImage(Sprite sprite)
        {
            purchased.sprite = sprite;
        }

        public void PlaceMiner(Miner miner)
        {
            if (crateView != null)
            {
                crateView.Open();
                crateView = null;
            }

            MinerView = MinerViewProvider.SpawnMiner(miner, minerAnchor);
            MinerView.PlayStartAnimation();
            // Each spawned view gets its own MinerDraggable, initialized with the cell's parent
            // transform.
            MinerView.gameObject.AddComponent<MinerDraggable>().Init(transform.parent);
        }

        public void DropCrate(Crate crate, CrateOrigin origin)
        {
            CrateSpawner crateSpawner = Instantiate(MinersPrefabsProvider.Value.GetCrateSpawnerPrefab(), crateAnchor);
            // crateView tracks the most recently dropped crate; a new spawner is instantiated
            // under crateAnchor for each drop.
            crateView = crateSpawner.Spawn(MinersPrefabsProvider.Value.GetCratePrefab(crate), crate, origin);
        }

        public void UnblockCell()
        {
            purchase.gameObject.SetActive(false);
            purchased.gameObject.SetActive(Cell.Purchased);
        }

        public void ShowSelection(bool value)
        {
            // The select object must carry a CanvasGroup; the fade lasts 0.25 seconds either way.
            CanvasGroup canvasGroup = select.GetComponent<CanvasGroup>();
            if (value)
                canvasGroup.FadeIn(0.25f);
            else
                canvasGroup.FadeOut(0.25f);
        }

        public async void AllowToPurchase()
        {
            // As async void this returns to the caller at once and shows the indicator only after
            // MineCellFeature unlocks.
            await FeatureSet.GetFeature<MineCellFeature>().TillUnlocked();
            purchase.InitWith(Cell);
            purchase.gameObject.SetActive(true);
        }

        public void InitWith(MineCell mineCell)
        {
            Cell = mineCell;
            purchased.gameObject.SetActive(Cell.Purchased);
        }

        public void TryBuyCell()
        {
            TryPurchaseCell.Dispatch(Cell);
        }

        /// <summary>
        /// Always reports the interaction as handled; whether the miner really moves is decided by
        /// the signal's handler.
        /// </summary>
        public bool InteractWith(Miner miner)
        {
            TryMoveMinerToCell.Dispatch(miner, Cell);
            return true;
        }

        public MinerView ClearMiner()
        {
            // Removes any placeholder and returns the view without destroying or reparenting it;
            // the caller owns it from here.
            DisableMinerPlaceholder();
            MinerView miner = MinerView;
            MinerView = null;
            return miner;
        }

        public void PlaceMiner(MinerView miner)
        {
            // Unity's check treats a destroyed view like null; either one just empties the slot.
            if (!miner)
            {
                MinerView = null;
                return;
            }

            MinerView = miner;
            // The captured copy lets the callback reparent this exact view even if MinerView
            // changes during the 0.1 second move.
            MinerView closure = miner;
            // The view sits under the cell's parent while it moves and becomes a child of
            // minerAnchor only on arrival.
            closure.transform.SetParent(transform.parent);
            closure.transform.DOMove(minerAnchor.position, 0.1f).OnComplete(() => { closure.transform.SetParent(minerAnchor); });
        }

        public void EnableMinerPlaceholder()
        {
            // At most one placeholder exists at a time; MinerView must be set when this runs.
            if (placeholder != null) return;
            Miner miner = MinerView.Miner;
            placeholder = MinerViewProvider.CreateMinerPlaceholder(miner, minerAnchor);
        }

        public void DisableMinerPlaceholder()
        {
            if (placeholder != null && placeholder.gameObject)
            {
                placeholder.Remove();
                placeholder = null;
            }
        }
        
        public void ReturnMiner()
        {
            // Unlike PlaceMiner(MinerView), this reparents first and then tweens; MinerView must
            // not be null.
            MinerView.transform.SetParent(minerAnchor);
            MinerView.transform.DOMove(minerAnchor.position, 0.1f);
        }

        public void OnElementEnter()
        {
        }

        public void OnElementExit()
        {
        }

        public float AttractionFor(UiDraggable draggable)
        {
            // Worked cases: an empty cell gives 1, a dragged miner that can merge with this cell's
            // miner gives 1.5, and anything else gives 1.
            Miner miner = MinerView?.Miner;
            if (miner == null) return 1f;

            if (draggable is MinerDraggable minerDraggable)
            {
                Miner otherMiner = minerDraggable.Miner;
                if (otherMiner == null)
                {
                    return 1f;
                }

                if (otherMiner.CanBeMergedWith(miner))
                {
                    return 1.5f;
                }
            }

            return 1f;
        }
    }
}
