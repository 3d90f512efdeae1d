using System;

namespace LanvoVel.Shared.Utils
{
    /// <summary>
    /// Items with weights; Get picks one at random, each with the chance weight / total weight.
    /// </summary>
    public interface IProbabilityMap<T>
    {
        void Add(T item, double weight);

        T Get();

        /// <summary>
        /// A new map with only the items that match, keeping their weights.
        /// </summary>
        IProbabilityMap<T> Where(Func<T, bool> predicate);
    }
}
