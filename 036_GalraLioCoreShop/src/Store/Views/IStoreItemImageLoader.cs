/*
 * Loads the sprite for a store item asynchronously.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace GalraLio.Core.Shop.Store.Views
{
    public interface IStoreItemImageLoader
    {
        Task<Sprite> GetImageFor(StoreItem item);
    }
}
