/*
 * Narrows the untyped comparison to the subclass's own type T before handing it to
 * CompareToInternal.
 */
using System;

namespace GalraLio.PowerMiners.Game.Saves.Data
{
    /// <summary>
    /// Metas compare only with metas of their own type.
    /// </summary>
    public abstract class SaveMeta<T> : SaveMeta where T : SaveMeta<T>
    {
        public override CompareResult CompareTo(SaveMeta other)
        {
            // `is T` is false for null, so a null other also throws, with "null" named in the
            // message.
            if (!(other is T typed))
            {
                throw new ArgumentException($"{GetType().Name} cannot be compared with {other?.GetType().Name ?? "null"}.");
            }

            return CompareToInternal(typed);
        }

        protected abstract bool IsEqualToInternal(T typedMeta);

        protected abstract CompareResult CompareToInternal(T typedMeta);
    }
}
