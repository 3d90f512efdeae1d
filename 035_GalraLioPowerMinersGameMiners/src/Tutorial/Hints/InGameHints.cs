/*
 * Hint types that the planner runs and later resets. Each subclass stores the miners it targets
 * and resolves their views through IMinerViewProvider only when Execute runs. Most of them drive
 * the tutorial PointerTargeter: the merge, send-to-mine and remove hints move a finger between two
 * positions, the tap hint points, and Reset turns the fingers off. MinerWavingHint greets the
 * miner's portrait instead, and because it is not continuous the planner never resets it.
 */
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Tutorial.Views;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial.Hints
{
    public abstract class InGameHint
    {
        [Inject]
        public LazyInject<TutorialView> TutorialView { get; set; }

        [Inject]
        public IMinerViewProvider ViewProvider { get; set; }

        public abstract void Execute();

        public abstract void Reset();

        /// <summary>
        /// Continuous hints stay on screen until the planner calls Reset. A subclass that returns
        /// false is run once and is not kept.
        /// </summary>
        public virtual bool IsContinuous => true;
    }

    public class MinerWavingHint : InGameHint
    {
        private readonly Miner miner;

        public MinerWavingHint(Miner miner)
        {
            this.miner = miner;
        }

        public override void Execute()
        {
            ViewProvider.GetView(miner).Portrait.Greet();
        }

        /// <summary>
        /// Nothing to undo here. The planner never calls this, because IsContinuous is false.
        /// </summary>
        public override void Reset()
        {
        }

        public override bool IsContinuous => false;
    }

    public class MergeHint : InGameHint
    {
        private readonly Miner minerA;
        private readonly Miner minerB;

        public MergeHint(Miner minerA, Miner minerB)
        {
            this.minerA = minerA;
            this.minerB = minerB;
        }

        public override void Execute()
        {
            PointerTargeter targeter = TutorialView.Value.PointerTargeter;

            var viewA = ViewProvider.GetView(minerA);
            var viewB = ViewProvider.GetView(minerB);
            // 2.5 is the third MoveFingerBetween argument, the same value used by the send-to-mine
            // and remove hints.
            const float delay = 2.5f;

            targeter.MoveFingerBetween(viewA.transform.position, viewB.transform.position, delay);
        }

        public override void Reset()
        {
            TutorialView.Value.PointerTargeter.DisableFingers();
        }
    }

    public class TapOnMinerHint : InGameHint
    {
        private readonly Miner miner;

        public TapOnMinerHint(Miner miner)
        {
            this.miner = miner;
        }

        public override void Execute()
        {
            PointerTargeter targeter = TutorialView.Value.PointerTargeter;
            // Points at the miner's placeholder rather than its view, with a zero offset.
            targeter.PointAt(ViewProvider.GetPlaceholder(miner).transform.position, Vector2.zero);
        }

        public override void Reset()
        {
            TutorialView.Value.PointerTargeter.DisableFingers();
        }
    }

    public class SendMinerToMineHint : InGameHint
    {
        private readonly Miner miner;

        public SendMinerToMineHint(Miner miner)
        {
            this.miner = miner;
        }

        public override void Execute()
        {
            PointerTargeter targeter = TutorialView.Value.PointerTargeter;

            // The target is the first MineView found in the scene, searched again on each Execute.
            targeter.MoveFingerBetween(ViewProvider.GetView(miner).transform.position, Object.FindObjectOfType<MineView>().transform.position, 2.5f);
        }

        public override void Reset()
        {
            TutorialView.Value.PointerTargeter.DisableFingers();
        }
    }

    public class RemoveMinerHint : InGameHint
    {
        private readonly Miner minerA;

        public RemoveMinerHint(Miner minerA)
        {
            this.minerA = minerA;
        }

        public override void Execute()
        {
            PointerTargeter targeter = TutorialView.Value.PointerTargeter;

            var viewA = ViewProvider.GetView(minerA);
            // The recycle target is found by a scene search on each Execute.
            var target = Object.FindObjectOfType<MinerRecycleView>();
            const float delay = 2.5f;

            targeter.MoveFingerBetween(viewA.transform.position, target.transform.position, delay);
        }

        public override void Reset()
        {
            TutorialView.Value.PointerTargeter.DisableFingers();
        }
    }
}
