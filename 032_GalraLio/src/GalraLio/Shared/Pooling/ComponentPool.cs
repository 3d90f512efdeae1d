/*
 * Keeps inactive component instances in one stack per string id so they can be reused instead of
 * instantiated again. Spawn pops from the id's stack, skipping entries Unity has destroyed, and
 * instantiates the prefab only when nothing usable remains. Despawn resets the object, deactivates
 * it and reparents it under the pool parent before pushing it. Stacks are created on first use of
 * an id and hold at most poolWidthSize objects; extra despawns are destroyed.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace GalraLio.Shared.Pooling
{
    public sealed class ComponentPool<TPrefab> : IComponentPool<TPrefab>
        where TPrefab : Component
    {
        private readonly Transform poolParent;
        private readonly int poolWidthSize;

        private readonly Dictionary<string, Stack<TPrefab>> idToObjects = new Dictionary<string, Stack<TPrefab>>();

        public ComponentPool(Transform poolParent, int poolWidthSize = int.MaxValue)
        {
            this.poolParent = poolParent;
            this.poolWidthSize = poolWidthSize;
        }

        [NotNull]
        public TPrefab Spawn([NotNull] TPrefab prefab, string id, Transform parent = null)
        {
            var pool = GetPoolFor(id);

            TPrefab instance = default(TPrefab);

            // Unity's overloaded == treats destroyed components as null, so stale entries are
            // popped and dropped.
            while (pool.Count > 0 && instance == null)
                instance = pool.Pop();

            if (instance == null)
            {
                // Fresh instances keep the prefab's active state and are not tracked by the pool
                // until they are despawned.
                return parent == null
                    ? Object.Instantiate(prefab)
                    : Object.Instantiate(prefab, parent, false);
            }

            if (parent != null && instance.transform.parent != parent)
                instance.transform.SetParent(parent, false);

            if (!instance.gameObject.activeInHierarchy)
                instance.gameObject.SetActive(true);

            return instance;
        }

        public void Despawn([NotNull] TPrefab obj, string id)
        {
            if (obj is IResetable resetable)
                resetable.Reset();

            var pool = GetPoolFor(id);
            // With the default int.MaxValue limit this never triggers. With a limit of 2, a third
            // despawn while two objects wait destroys the object instead.
            if (pool.Count >= poolWidthSize)
            {
                Object.Destroy(obj.gameObject);
                return;
            }

            obj.gameObject.SetActive(false);
            if (obj.transform.parent != poolParent)
                obj.transform.SetParent(poolParent, false);

            pool.Push(obj);
        }

        public void ClearAll()
        {
            var ids = new List<string>(idToObjects.Keys);
            foreach (var id in ids) Clear(id);
        }

        public void Clear(string id)
        {
            if (!idToObjects.TryGetValue(id, out var pool))
                return;

            foreach (var obj in pool)
                if (obj != null)
                    Object.Destroy(obj.gameObject);
            idToObjects.Remove(id);
        }

        private Stack<TPrefab> GetPoolFor(string id)
        {
            if (idToObjects.TryGetValue(id, out var pool))
                return pool;

            pool = new Stack<TPrefab>();
            idToObjects.Add(id, pool);

            return pool;
        }
    }
}
