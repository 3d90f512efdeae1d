/*
 * Maps a town index to resource paths for its town prefab, mine prefab, icon and cell sprite, each
 * loaded asynchronously through the local resources provider.
 */
using System.Threading.Tasks;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Core.Content;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    internal class TownResourcesProvider : ITownResourcesProvider
    {
        [Inject] public ILocalResourcesProvider ResourcesProvider { get; set; }

        /// <summary>
        /// Indices are padded to at least two digits: 7 gives "Towns/Prefabs/Town.07", while 12
        /// gives "Town.12".
        /// </summary>
        public Task<GameObject> GetTownPrefab(Town town) =>
            ResourcesProvider.GetGameObjectAsync($"Towns/Prefabs/Town.{town.Index:00}");

        public Task<GameObject> GetMinePrefab(Town town) =>
            ResourcesProvider.GetGameObjectAsync($"Towns/Prefabs/Mine.{town.Index:00}");

        public Task<Sprite> GetTownImage(int townId) =>
            ResourcesProvider.GetSpriteAsync($"Towns/Icons/Town.{townId:00}");

        public Task<Sprite> GetCellImage(int townId) =>
            ResourcesProvider.GetSpriteAsync($"Towns/Cells/Cell.{townId:00}");
    }
}
