/*
 * Parameterless signal raised after Unity IAP initializes and products are mapped to items.
 */
using strange.extensions.signal.impl;

namespace GalraLio.Core.Shop.Store
{
    public class StoreInitialized : Signal { } 
}
