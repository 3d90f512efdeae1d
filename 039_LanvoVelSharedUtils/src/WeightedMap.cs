/*
 * Holds weighted items in insertion order and picks one with a shared Random; an item added twice
 * keeps both entries, so its weights add up, and Remove drops every equal entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanvoVel.Shared.Utils
{
    public class WeightedMap<T> : IProbabilityMap<T>
    {
        private readonly Random random;
        private readonly List<KeyValuePair<T, double>> items = new List<KeyValuePair<T, double>>();

        public WeightedMap(Random random)
        {
            this.random = random;
        }

        public int Count => items.Count;

        /// <summary>
        /// Items with no positive weight are never picked.
        /// </summary>
        public void Add(T item, double weight)
        {
            items.Add(new KeyValuePair<T, double>(item, weight));
        }

        public void Remove(T item)
        {
            items.RemoveAll(pair => EqualityComparer<T>.Default.Equals(pair.Key, item));
        }

        public T Get()
        {
            var total = items.Sum(pair => Math.Max(0, pair.Value));
            if (total <= 0)
                throw new InvalidOperationException("The map holds no item with a positive weight.");

            // Get walks the positive weights, subtracting each from a roll in [0, total): with A=1
            // and B=3 the total is 4, and a roll of 2.5 gives 1.5 after A and -1.5 after B, so B
            // is picked.
            var roll = random.NextDouble() * total;
            foreach (var pair in items)
            {
                if (pair.Value <= 0)
                    continue;

                roll -= pair.Value;
                if (roll < 0)
                    return pair.Key;
            }

            // Reached only if rounding keeps the roll from dropping below zero, in which case the
            // last positive item wins.
            return items.Last(pair => pair.Value > 0).Key;
        }

        public IProbabilityMap<T> Where(Func<T, bool> predicate)
        {
            var map = new WeightedMap<T>(random);
            foreach (var pair in items.Where(pair => predicate(pair.Key)))
                map.Add(pair.Key, pair.Value);
            return map;
        }
    }
}
