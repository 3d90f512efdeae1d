using strange.extensions.signal.impl;
using UnityEngine.Purchasing;

namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// Сигнал, который вызывается начала покупки внутриигрового предмета.
    /// </summary>
    public sealed class InAppItemProcessing : Signal<Product>
    {
    }
}
