/*
 * Routes Spawn and Despawn of any Component type to its per-type pool, remembering the id each
 * spawned instance came from so it returns to the right stack. Settings registered for a type only
 * take effect if they are registered before that type's pool is first created, since the width is
 * read only then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace GalraLio.Shared.Pooling
{
    /// <summary>
    /// Creates one ComponentPool per component type on first use. Objects are keyed by the type's
    /// full name and the prefab they were spawned from.
    /// </summary>
    public sealed class Pooler : IPooler
    {
        [NotNull] private Transform poolParent;
        [NotNull] private readonly List<IComponentPool> pools = new List<IComponentPool>();
        [NotNull] private readonly Dictionary<Type, PoolSettings> typesToPoolSettingses = new Dictionary<Type, PoolSettings>();
        /// <summary>
        /// Entries are removed on Despawn; an object despawned without a recorded id goes to the
        /// stack keyed by the bare type name.
        /// </summary>
        [NotNull] private readonly Dictionary<Component, string> spawnedToIds = new Dictionary<Component, string>();

        public Pooler([NotNull] Transform poolParent)
        {
            this.poolParent = poolParent;
        }

        public T Spawn<T>([NotNull] T prefab, Transform parent = null) where T : Component
        {
            var pool = GetPoolFor<T>();
            if (pool == null)
                return default(T);

            // A SoundObject prefab with instance id 120 gets its type's full name followed by 120,
            // so each prefab has its own stack within the type's pool.
            var id = GetTypeId<T>() + prefab.GetInstanceID();
            var obj = pool.Spawn(prefab, id, parent);
            spawnedToIds[obj] = id;

            return obj;
        }

        public void Despawn<T>([NotNull] T obj)
            where T : Component
        {
            if (spawnedToIds.TryGetValue(obj, out var id))
                spawnedToIds.Remove(obj);
            // When the lookup fails, id stays null and the type-name key is used instead.
            GetPoolFor<T>()?.Despawn(obj, id ?? GetTypeId<T>());
        }

        public void RegisterSettings<T>(PoolSettings settings)
            where T : Component
        {
            typesToPoolSettingses[typeof(T)] = settings;
        }

        public void Clear<T>() where T : Component
        {
            GetPoolFor<T>()?.ClearAll();
        }

        [CanBeNull]
        private IComponentPool<T> GetPoolFor<T>()
            where T : Component
        {
            // Linear search matching on the generic type; once created, the pool for T is reused
            // on later calls.
            var pool = pools.FirstOrDefault(p => p is IComponentPool<T>);
            if (pool == null)
            {
                var poolWidthSize = int.MaxValue;
                if (typesToPoolSettingses.TryGetValue(typeof(T), out var poolSettings))
                    poolWidthSize = poolSettings.WidthSize;

                pool = new ComponentPool<T>(poolParent, poolWidthSize);
                pools.Add(pool);
            }

            return pool as IComponentPool<T>;
        }

        private string GetTypeId<T>() => typeof(T).FullName;
    }
    
    public sealed class PoolSettings
    {
        public readonly int WidthSize;
        
        public PoolSettings(int widthSize)
        {
            WidthSize = widthSize;
        }
    }
}
