/*
 * Loads sprites and prefabs from Unity's Resources folder under the Content path, with one
 * ResourcesList per asset type that hands out tasks. GetAsync answers at once from its dictionary
 * when that dictionary holds a live object for the id. Otherwise it starts a coroutine on the
 * injected coroutine provider, which loads asynchronously and completes the task. Init must run
 * after injection, because both lists capture CoroutineProvider. DropCache unloads the assets held
 * in the lists and then calls Init to replace them with new, empty ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraLio.Shared.Core.Content;
using LanvoVel.Shared.Strange;
using UnityEngine;

namespace GalraLio.MyGym.Core.Content
{
    public class LocalResourcesProvider : ILocalResourcesProvider
    {
        private const string Root = "Content";

        private ResourcesList<string, Sprite> sprites;
        private ResourcesList<string, GameObject> gameObjects;

        [Inject]
        public ICoroutineProvider CoroutineProvider { get; set; }

        [PostConstruct]
        public void Init()
        {
            // The prefix makes ids relative to Content, so id "coin" is loaded from the path
            // "Content/coin".
            sprites = new ResourcesList<string, Sprite>(CoroutineProvider, Root + "/");
            gameObjects = new ResourcesList<string, GameObject>(CoroutineProvider, Root + "/");
        }

        public Task<Sprite> GetSpriteAsync(string id)
        {
            return sprites.GetAsync(id);
        }

        public Task<GameObject> GetGameObjectAsync(string id)
        {
            return gameObjects.GetAsync(id);
        }

        public void DropCache()
        {
            sprites.Drop();
            gameObjects.Drop();
            Init();
        }

        private class ResourcesList<TKey, TValue> where TValue: UnityEngine.Object
        {
            private readonly ICoroutineProvider coroutineProvider;
            private readonly string prefix;
            private readonly IDictionary<TKey, TValue> items;

            public ResourcesList(ICoroutineProvider coroutineProvider, string prefix)
            {
                items = new Dictionary<TKey, TValue>();
                this.coroutineProvider = coroutineProvider;
                this.prefix = prefix;
            }

            /// <summary>
            /// Probes with a synchronous load and unloads the asset straight away, so only the
            /// yes/no answer remains.
            /// </summary>
            public bool Exists(int id)
            {
                var res = Resources.Load<TValue>($"{prefix}{id}");
                if (res == null)
                {
                    return false;
                }

                Resources.UnloadAsset(res);

                return true;
            }

            public Task<TValue> GetAsync(TKey id)
            {
                // Unity's Object bool conversion is false for null or destroyed objects, so a
                // stale entry falls through to a fresh load.
                if (items.ContainsKey(id) && items[id])
                {
                    return Task.FromResult(items[id]);
                }
                
                var tcs = new TaskCompletionSource<TValue>();
                coroutineProvider.StartCoroutine(Load(id, $"{prefix}{id}", items, tcs));
                return tcs.Task;
            }

            public TValue Get(TKey id)
            {
                if (items.ContainsKey(id) && items[id])
                {
                    return items[id];
                }

                return Resources.Load<TValue>($"{prefix}{id}");
            }

            public void Drop()
            {
                foreach (var item in items.Values)
                {
                    if (item)
                    {
                        Resources.UnloadAsset(item);
                    }
                }
            }

            /// <summary>
            /// Polls once per frame until the request finishes. The asset is null when nothing of
            /// type TValue exists at path, and the task then completes with null.
            /// </summary>
            private IEnumerator Load(TKey id, string path, IDictionary<TKey, TValue> cache, TaskCompletionSource<TValue> tcs)
            {
                var request = Resources.LoadAsync<TValue>(path);
                while (!request.isDone)
                {
                    yield return null;
                }

                tcs.SetResult(request.asset as TValue);
            }
        }
    }
}
