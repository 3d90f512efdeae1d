/*
 * Signal carrying the Unity IAP product whose purchase was granted and confirmed.
 */
using strange.extensions.signal.impl;
using UnityEngine.Purchasing;

namespace GalraLio.Core.Shop.Store
{
    public class InAppItemBought : Signal<Product> { }
}
