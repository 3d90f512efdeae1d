/*
 * Swaps the displayed mine. LoadMine destroys the previously spawned mine object, loads the prefab
 * for the given mine through the injected resources provider, and instantiates it under the
 * scene's MineParentView, which is looked up lazily and cached.
 */
using AsyncTools;
using System.Threading.Tasks;
using GalraLio.PowerMiners.Game.Towns.Views;
using GalraLio.Shared.Core.Content;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    public class MineViewLoader
    {
        [Inject] public ILocalResourcesProvider ResourcesProvider { get; set; }

        private GameObject current;
        private MineParentView parent;

        private MineParentView Parent
        {
            get
            {
                // Unity's bool check is false for both null and destroyed objects, so a destroyed
                // parent triggers a fresh scene search.
                if (!parent)
                {
                    return parent = Object.FindObjectOfType<MineParentView>();
                }

                return parent;
            }
        }

        public async Task LoadMine(Mine mine)
        {
            if (current)
            {
                Object.Destroy(current);
            }

            var prefab = await GetMinePrefab(mine);
            current = Object.Instantiate(prefab, Parent.transform);
            await 0;
            await 0;
        }

        private Task<GameObject> GetMinePrefab(Mine mine)
        {
            // The index is padded to two digits, so index 3 yields Towns/Prefabs/Mine.03.
            return ResourcesProvider.GetGameObjectAsync($"Towns/Prefabs/Mine.{mine.Index:00}");
        }
    }
}
