/*
 * Keeps the on-screen mine grid in step with the signals that move, spawn, merge and remove
 * miners. Start collects the MineCellView children, gives each the serialized cell sprite and only
 * then subscribes the handlers, so every handler can rely on the cell list. Each handler maps the
 * domain MineCell to its view through GetView, which matches on Id. It then places, clears, swaps
 * or removes miner views and clears the merge highlights that a drag switched on. Merging is the
 * one case this class animates itself: both views run out and back along a tweened path, and the
 * upgraded miner is placed again only when that tween ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.Shared.Drags;
using GalraLio.Shared.Extensions;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Views.UI;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class MineFieldView : View
    {
        /// <summary>
        /// Length in seconds of the out-and-back DOLocalPath tween that Move plays for each merging
        /// view.
        /// </summary>
        [SerializeField]
        [EditorAssigned]
        private float mergeDuration = 0.5f;
        
        /// <summary>
        /// Local-space distance each merging view runs sideways before it returns; Move flips its
        /// sign for the mirrored view.
        /// </summary>
        [SerializeField]
        [EditorAssigned]
        private float mergeOffset = 80;
        
        /// <summary>
        /// Sprite pushed to every cell view in Start.
        /// </summary>
        [SerializeField]
        private Sprite cellImage;
        
        /// <summary>
        /// Easing curve applied to the merge path tween in Move.
        /// </summary>
        [EditorAssigned]
        [Header("Merge")]
        [SerializeField]
        private AnimationCurve mergeCurve;

        /// <summary>
        /// Filled in Start before any listener is added, and never changed afterwards; GetView
        /// searches it linearly.
        /// </summary>
        private List<MineCellView> cells;

        [Inject]
        public CellInitialized CellInitialized { get; set; }
        
        [Inject]
        public CrateDropped CrateDropped { get; set; }
        
        [Inject]
        public MinerSpawned MinerSpawned { get; set; }
        
        [Inject]
        public CellAvailableToPurchase CellAvailableToPurchase { get; set; }
        
        [Inject]
        public CellPurchased CellPurchased { get; set; }
        
        [Inject]
        public MinerMovedToCell MinerMovedToCell { get; set; }
        
        [Inject]
        public MinersSwapped MinersSwapped { get; set; }
        
        [Inject]
        public MinersMerging MinersMerging { get; set; }
        
        [Inject]
        public MinerDragStarted MinerDragStarted { get; set; }
        
        [Inject]
        public MinerStartedToWork MinerStartedToWork { get; set; }
        
        [Inject]
        public MinerStoppedWorking MinerStoppedWorking { get; set; }
        
        [Inject]
        public MinerRecycled MinerRecycled { get; set; }
        
        [Inject] public ResetMinersMovement ResetMinersMovement { get; set; }
        
        [Inject]
        public LazyInject<MineFxProvider> FxProvider { get; set; }

        protected override void Start()
        {
            base.Start();

            // GetComponentsInChildren skips inactive children by default, so a cell inactive at
            // Start is never listed and a GetView call for it without allowNull throws.
            cells = GetComponentsInChildren<MineCellView>().ToList();
            foreach (var c in cells)
            {
                c.UpdateCellImage(cellImage);
            }

            // Subscriptions come after the cell list is built because every handler resolves its
            // cell through GetView.
            CellInitialized.AddListener(OnCellInitialized);
            CrateDropped.AddListener(OnCrateDropped);
            // MinerSpawned is handled by OnCrateOpened, which puts the new miner into its cell.
            MinerSpawned.AddListener(OnCrateOpened);
            CellPurchased.AddListener(OnCellPurchased);
            CellAvailableToPurchase.AddListener(OnCellAvailableToPurchase);
            MinerMovedToCell.AddListener(OnMinerMovedToCell);
            MinersSwapped.AddListener(OnMinersSwapped);
            MinersMerging.AddListener(OnMinersMerging);
            MinerRecycled.AddListener(OnMinerRecycled);
            MinerStartedToWork.AddListener(OnMinerStartedToWork);
            MinerStoppedWorking.AddListener(OnMinerStoppedWorking);
            MinerDragStarted.AddListener(OnMinerDragStarted);
            ResetMinersMovement.AddListener(ReturnMinerToCell);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            // Null-conditional calls so that teardown does not throw if a signal property was
            // never injected.
            CellInitialized?.RemoveListener(OnCellInitialized);
            CrateDropped?.RemoveListener(OnCrateDropped);
            MinerSpawned?.RemoveListener(OnCrateOpened);
            CellPurchased?.RemoveListener(OnCellPurchased);
            CellAvailableToPurchase?.RemoveListener(OnCellAvailableToPurchase);
            MinerMovedToCell?.RemoveListener(OnMinerMovedToCell);
            MinersSwapped?.RemoveListener(OnMinersSwapped);
            MinersMerging?.RemoveListener(OnMinersMerging);
            MinerRecycled?.RemoveListener(OnMinerRecycled);
            MinerStartedToWork?.RemoveListener(OnMinerStartedToWork);
            MinerStoppedWorking?.RemoveListener(OnMinerStoppedWorking);
            MinerDragStarted?.RemoveListener(OnMinerDragStarted);
            ResetMinersMovement?.RemoveListener(ReturnMinerToCell);
        }

        private void OnMinerRecycled(Miner miner)
        {
            // ClearMiner hands back the detached MinerView, and Remove unregisters it from the
            // provider and destroys it.
            GetView(miner.Cell).ClearMiner().Remove();
            RemoveAllSelections();
        }

        /// <summary>
        /// Bound to ResetMinersMovement; it hides the placeholder that OnMinerDragStarted showed in
        /// the miner's cell.
        /// </summary>
        private void ReturnMinerToCell(Miner miner)
        {
            GetView(miner.Cell).DisableMinerPlaceholder();
            RemoveAllSelections();
        }

        /// <summary>
        /// Shows the placeholder in the dragged miner's cell and highlights valid merge targets.
        /// For example, dragging a level-3 miner highlights every other non-working level-3 miner,
        /// while dragging a miner at maximum level highlights none.
        /// </summary>
        private void OnMinerDragStarted(Miner miner, Vector3 data)
        {
            GetView(miner.Cell).EnableMinerPlaceholder();

            foreach (var c in cells)
            {
                var targetMiner = c.MinerView?.Miner;
                // Skips empty cells, the dragged miner itself, miners of another level and working
                // miners. It skips every cell when the dragged miner cannot be upgraded further.
                if (targetMiner == null || targetMiner == miner || miner.IsMaximumLevel || targetMiner.Level != miner.Level || targetMiner.IsWorking)
                {
                    continue;
                }
                
                c.ShowSelection(true);
            }
        }

        private void RemoveAllSelections()
        {
            foreach (var c in cells)
            {
                c.ShowSelection(false);
            }
        }


        private void OnMinerStoppedWorking(Miner miner)
        {
            GetView(miner.Cell).ReturnMiner();
        }

        private void OnMinerStartedToWork(Miner miner)
        {
            RemoveAllSelections();
            GetView(miner.Cell).EnableMinerPlaceholder();
        }

        /// <summary>
        /// removedOne's view is detached from its cell and moved onto upgradedOne's view, so that
        /// the two run apart from the same spot. When the run ends, upgradedOne is placed in the
        /// cell again and a second effect plays.
        /// </summary>
        private void OnMinersMerging(Miner upgradedOne, Miner removedOne)
        {
            RemoveAllSelections();
            
            var upgradedOneBeingRemoved = GetView(removedOne.Cell).ClearMiner();
            var cellView = GetView(upgradedOne.Cell);

            // The effect is created under this view and then moved into the cell. Sibling index 1
            // draws it above the cell's first child and below the later ones.
            var effect = Instantiate(FxProvider.Value.Data.MergeFxPrefab, transform);
            effect.transform.SetParent(cellView.transform);
            effect.transform.SetSiblingIndex(1);

            var cellPosition = cellView.transform.position;
            effect.transform.position = cellPosition;

            var miner = cellView.ClearMiner();
            // When the target cell had no miner view, the cell's position is used as the meeting
            // point.
            var upgradedMinerPosition = miner ? miner.transform.position : cellPosition;
            
            upgradedOneBeingRemoved.transform.position = upgradedMinerPosition;

            // The run animation needs a portrait; without one, the removed view is destroyed at
            // once.
            if (miner && miner.Portrait)
            {
                // The mirrored view runs to the left (negative offset). The unmirrored one is
                // turned left and runs right, and its completion callback restores the upgraded
                // miner.
                Move(upgradedOneBeingRemoved, null, true);
                Move(miner, () =>
                {
                    cellView.PlaceMiner(upgradedOne);
                    effect = Instantiate(FxProvider.Value.Data.MergeHappyFxPrefab, transform);
                    effect.transform.position = cellPosition;
                }, false);
            }
            else
            {
                upgradedOneBeingRemoved.Remove();    
            }

            // Added after the tweens have started; the components stay until Move's Remove
            // destroys the views.
            upgradedOneBeingRemoved.gameObject.AddComponent<DragBlocker>();
            if(miner) miner.gameObject.AddComponent<DragBlocker>();
        }

        /// <summary>
        /// Resets the scale and plays Run, then tweens along localPosition → localPosition ±
        /// mergeOffset → localPosition. For example, with x=0 and the defaults, it goes 0 → 80 → 0
        /// over 0.5 s, or 0 → -80 → 0 when mirrored. Whatever the path, the view is removed on
        /// completion, before onComplete runs.
        /// </summary>
        private void Move(MinerView view, Action onComplete, bool mirrored)
        {
            view.transform.localScale = Vector3.one;
            view.Portrait.Run();
            if (!mirrored)
            {
                view.Portrait.TurnLeft();
            }

            var localPosition = view.transform.localPosition;
            var target = localPosition + Vector3.right * mergeOffset * (mirrored ? -1 : 1);
            view.transform.DOLocalPath(new[] { localPosition, target, localPosition }, mergeDuration, PathType.Linear)
                .SetEase(mergeCurve)
                .OnComplete(() =>
                {
                    view.Remove();
                    onComplete?.Invoke();
                });
        }

        private void OnMinersSwapped(Miner minerA, Miner minerB)
        {
            var cellViewA = GetView(minerA.Cell);
            var cellViewB = GetView(minerB.Cell);

            // Both views are read before either PlaceMiner call so that neither reference is lost
            // when the views trade cells.
            var viewA = cellViewA.MinerView;
            var viewB = cellViewB.MinerView;
            
            cellViewA.PlaceMiner(viewB);
            cellViewB.PlaceMiner(viewA);

            cellViewA.DisableMinerPlaceholder();
            cellViewB.DisableMinerPlaceholder();
            
            RemoveAllSelections();
        }

        private void OnMinerMovedToCell(Miner miner, MineCell oldCell)
        {
            // miner.Cell already points at the destination, so the view is taken from oldCell and
            // reparented into the new cell.
            var old = GetView(oldCell).ClearMiner();
            RemoveAllSelections();
            
            var cellView = GetView(miner.Cell);
            cellView.PlaceMiner(old);
        }

        private void OnCellAvailableToPurchase(MineCell cell)
        {
            // The cell may have no view in this field, and then nothing happens.
            GetView(cell, true)?.AllowToPurchase();
        }

        private void OnCellPurchased(MineCell cell)
        {
            GetView(cell).UnblockCell();
        }

        private void OnCrateOpened(MinerSpawnedArgs args)
        {
            var miner = args.Miner;
            GetView(miner.Cell).PlaceMiner(miner);
        }

        private void OnCrateDropped(CrateDroppedArgs args)
        {
            var crate = args.Crate;
            GetView(crate.Cell).DropCrate(crate, args.Origin);
        }

        private void OnCellInitialized(MineCell cell)
        {
            // allowNull lets the field ignore initialization of cells it has no view for.
            GetView(cell, true)?.InitWith(cell);
        }

        /// <summary>
        /// Matches cell views by Id. Without allowNull, First throws InvalidOperationException when
        /// no view matches; with it, FirstOrDefault returns null.
        /// </summary>
        public MineCellView GetView(MineCell cell, bool allowNull = false)
        {
            if (!allowNull)
            {
                return cells.First(c => c.Id == cell.Id);
            }

            return cells.FirstOrDefault(c => c.Id == cell.Id);
        }
    }
}
