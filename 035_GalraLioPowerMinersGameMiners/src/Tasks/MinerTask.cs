/*
 * Base for one step of a miner's routine: Init binds the miner and its view, Start runs the
 * subclass's OnStart and then sets WasStarted, and Update just reports the stored state, which
 * changes only when a subclass calls Complete.
 */
using GalraLio.PowerMiners.Game.Miners.Views;

namespace GalraLio.PowerMiners.Game.Miners.Tasks
{
    public abstract class MinerTask
    {
        protected Miner Miner;
        protected MinerView View;
        public bool WasStarted;
        
        private UpdateResult state;

        public void Init(Miner miner, MinerView view)
        {
            Miner = miner;
            View = view;
        }

        public void Start()
        {
            OnStart();
            WasStarted = true;
        }

        protected virtual bool OnStart()
        {
            return true;
        }

        public UpdateResult Update(float dt)
        {
            return state;
        }

        protected void Complete()
        {
            state = UpdateResult.Complete;
        }

        public virtual void Abort() { }
    }
}
