/*
 * Runs a subclass's one-shot action when started and marks the task complete at once, so the
 * queue's next poll drops it.
 */
namespace GalraLio.PowerMiners.Game.Miners.Tasks
{
    public abstract class ImmediateMinerTask : MinerTask
    {
        protected abstract void PerformAction();

        protected override bool OnStart()
        {
            base.OnStart();
            PerformAction();
            Complete();
            return true;
        }
    }
}
