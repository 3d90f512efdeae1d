/*
 * View models for lock display; Binding exposes NoLockViewModel to UnityWeld data binding.
 */
using UnityWeld.Binding;

namespace GalraLio.Core.Shop
{
    public abstract class ShopItemLockViewModel
    {
    }

    [Binding]
    public class NoLockViewModel : ShopItemLockViewModel
    {
    }
}
