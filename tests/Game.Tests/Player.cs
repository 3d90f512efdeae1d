using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.Shared.Views.UI;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the player does in a running game, shared by the job tests.</summary>
    public static class Player
    {
        /// <summary>The player merges two miners of the level below into one of the given level in mine 1
        /// (one already in the field where there is one); its merged maximum is then that level.</summary>
        public static void MergeUpTo(GameSession session, int level)
        {
            var mine = session.Get<IMinesManager>().GetMineById(1);
            var first = mine.Miners.FirstOrDefault(miner => miner.Level == level - 1) ?? mine.PlaceMiner(level - 1, mine.GetEmptyCell().Id);
            var second = mine.PlaceMiner(level - 1, mine.GetEmptyCell().Id);
            session.RunUntil(() => false, 3);
            Assert.True(first.TryMergeWith(second));
            Assert.Equal(level, mine.MergedMaximum);
        }

        /// <summary>The player buys the item in the shop: true when it is bought (a frame later, for what it brings to show).</summary>
        public static bool Buy<T>(GameSession session, T item) where T : ShopItem
        {
            var purchase = session.Get<IShop>().TryBuy(item);
            Assert.True(session.RunUntil(() => purchase.IsCompleted, 600), "purchase of " + item.Id + " did not finish");
            EngineLoop.RunFrame();
            return purchase.Result;
        }

        /// <summary>The player presses the button of the view of the given type that is on screen (false when none is),
        /// and a frame runs for what it opens.</summary>
        public static bool Press<T>() where T : Component
        {
            var view = Object.FindObjectOfType<T>();
            if (view == null) return false;
            view.GetComponent<Button>().OnPointerClick(null);
            EngineLoop.RunFrame();
            return true;
        }

        /// <summary>The player taps every crate on the field open.</summary>
        public static void OpenCrates()
        {
            EngineLoop.RunFrame();
            foreach (var crate in Object.FindObjectsOfType<CrateView>()) crate.TryOpen();
            EngineLoop.RunFrames(2);
        }

        /// <summary>The player drags the miner out of its cell and drops it on the goal (a cell, the mining zone, the recycler).</summary>
        public static void Drag(Miner miner, IUiDragGoal goal)
        {
            var draggable = CellView(miner.Cell).MinerView.GetComponent<MinerDraggable>();
            Assert.True(draggable.DragAllowed);
            draggable.StartDrag(draggable.transform.position);
            draggable.FinishDrag(goal);
            EngineLoop.RunSeconds(0.5f);
        }

        public static MineCellView CellView(MineCell cell) => Object.FindObjectsOfType<MineCellView>().First(v => v.Id == cell.Id);

        /// <summary>The player closes every open window.</summary>
        public static void CloseAll(GameSession session)
        {
            foreach (var window in session.Get<UiBuilder>().CurrentWindows)
                window.Close();
            session.RunUntil(() => !session.Get<UiBuilder>().IsAnyWindowsOpened, 30);
        }
    }
}
