/*
 * Loads town visuals asynchronously: town and mine prefabs looked up by Town, and town and cell
 * sprites looked up by numeric town id.
 */
using System.Threading.Tasks;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Towns.Logic;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    public interface ITownResourcesProvider
    {
        Task<GameObject> GetTownPrefab(Town town);
        Task<GameObject> GetMinePrefab(Town town);
        Task<Sprite> GetTownImage(int townId);
        Task<Sprite> GetCellImage(int townId);
    }
}
