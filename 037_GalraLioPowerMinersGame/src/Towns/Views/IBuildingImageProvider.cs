/*
 * Loads building sprites asynchronously, either without a stage or for a given stage number.
 */
using System.Threading.Tasks;
using GalraLio.PowerMiners.Game.Towns.Logic;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    public interface IBuildingImageProvider
    {
        Task<Sprite> GetImageFor(Building building);
        Task<Sprite> GetImageFor(Building building, int stage);
    }
}
