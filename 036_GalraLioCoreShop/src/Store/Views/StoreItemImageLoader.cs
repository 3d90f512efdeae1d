/*
 * Loads a store item's sprite asynchronously from local resources under the Store folder, keyed by
 * the item's ResourceId.
 */
using System.Threading.Tasks;
using GalraLio.Shared.Core.Content;
using UnityEngine;

namespace GalraLio.Core.Shop.Store.Views
{
    internal class StoreItemImageLoader : IStoreItemImageLoader
    {
        private const string Path = "Store";
        
        [Inject] public ILocalResourcesProvider LocalResourcesProvider { get; set; }
        
        public Task<Sprite> GetImageFor(StoreItem item)
        {
            return LocalResourcesProvider.GetSpriteAsync($"{Path}/{item.ResourceId}");
        }
    }
}
