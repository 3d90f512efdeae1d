using System.Collections.Generic;
using GalraLio.PowerMiners.Game.Bonuses.General.Tags;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// An effect made from a descriptor; the bonus activator activates and deactivates it.
    /// </summary>
    public abstract class Bonus
    {
        private readonly List<BonusTag> tags = new List<BonusTag>();

        public BonusDescriptor Descriptor { get; }

        public abstract BonusType Type { get; }

        /// <summary>
        /// The scope the bonus acts in; null acts everywhere.
        /// </summary>
        public GameParametersScope Scope { get; set; }

        public virtual bool NeedsManualActivation => true;

        public virtual bool CanBeActivated => true;

        protected Bonus(BonusDescriptor descriptor)
        {
            Descriptor = descriptor;
        }

        public abstract void Activate();

        public abstract void Deactivate();

        public abstract bool IsActive();

        public virtual bool IsStackableWith(Bonus bonus) => false;

        public void AddTag(BonusTag tag) => tags.Add(tag);

        public bool HasTag(BonusTag tag) => tags.Contains(tag);

        public string Name() => L10n.Localize($"bonusName{Type}");
    }
}
