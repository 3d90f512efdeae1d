using System.Threading.Tasks;
using UnityEngine.Purchasing;

namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// Checks a purchase's receipt before the item is given to the player.
    /// </summary>
    public interface IInAppValidator
    {
        Task<InAppValidateResult> Validate(StoreItem item, Product product);
    }
}
