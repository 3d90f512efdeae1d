/*
 * Signal carrying the bought item and its purchase info, bound as a singleton by ShopInstaller.
 */
using strange.extensions.signal.impl;

namespace GalraLio.Core.Shop {
    public class ShopItemBought : Signal<ShopItemBoughtArgs> { }
}
