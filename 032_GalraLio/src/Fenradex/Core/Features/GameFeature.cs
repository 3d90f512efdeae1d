/*
 * Base for a feature that is available once it is unlocked and not suspended. Subclasses supply
 * IsUnlocked and Id, hook their own events in Subscribe, and call Check when something changes.
 * When the feature is found available, Unlock unsubscribes, completes the awaitable task and
 * dispatches FeatureUnlocked.
 */
using System.Threading.Tasks;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace Fenradex.Core.Features
{
    public abstract class GameFeature
    {
        [Inject]
        public FeatureUnlocked FeatureUnlocked { get; set; }
        
        /// <summary>
        /// TillUnlocked callers await this task. SetResult throws if it is called a second time, so
        /// Unlock may run at most once per instance.
        /// </summary>
        private readonly TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>(); 
        
        protected abstract bool IsUnlocked { get; }
        
        public bool IsAvailable => this.IsUnlocked && !this.IsSuspended;
        public bool IsSuspended { get; private set; }
        public virtual bool SupportsSuspension { get; }

        public abstract string Id { get; }

        public async Task TillUnlocked()
        {
            if (this.IsAvailable)
            {
                return;
            }

            await this.tcs.Task;
        }
        
        public void SetSuspendedTo(bool value)
        {
            // Suspension is allowed only where a subclass overrides SupportsSuspension to return
            // true; the default is false.
            if (!this.SupportsSuspension)
            {
                throw new System.Exception($"Feature {this.GetType().Name} doesn't support suspension");
            }
            
            this.IsSuspended = value;
        }

        public virtual void Subscribe() { }
        public virtual void Unsubscribe() { }

        protected void Check()
        {
            if (this.IsAvailable)
            {
                this.Unlock();
            }
        }

        protected void Unlock()
        {
            this.Unsubscribe();
            this.tcs?.SetResult(true);
            this.FeatureUnlocked.Dispatch(this);
        }
    }
}
