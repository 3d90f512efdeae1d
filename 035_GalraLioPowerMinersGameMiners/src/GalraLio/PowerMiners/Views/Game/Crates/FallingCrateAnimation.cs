/*
 * Carries a chest along with a falling-crate animation by parenting it to an anchor. When the
 * animation ends, it returns the chest to its old parent and destroys the animation object.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace GalraLio.PowerMiners.Views.Game.Crates
{
    public class FallingCrateAnimation : MonoBehaviour
    {
        [SerializeField]
        private Transform chestAnchor = null;

        private Transform originalParent;
        private Transform chest;

        /// <summary>
        /// Remembers the chest's current parent before reparenting it, so OnAnimationIsOver can
        /// restore it.
        /// </summary>
        public void Attach(Transform chest)
        {
            this.chest = chest;
            this.originalParent = chest.transform.parent;
            chest.SetParent(this.chestAnchor);
        }

        [UsedImplicitly]
        public void OnAnimationIsOver()
        {
            // Unity's bool check is false when the chest is null or has been destroyed. If Attach
            // was never called, only this object is destroyed.
            if (this.chest)
            {
                // Reparented before Destroy. Otherwise the chest, as a child, would be destroyed
                // along with this object.
                this.chest.SetParent(this.originalParent);
            }

            Destroy(this.gameObject);
        }
    }
}
