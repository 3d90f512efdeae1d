using strange.extensions.signal.impl;
using UnityEngine.Purchasing;

namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// Сигнал, который вызывается когда при покупке внутриигрового предмета произошла ошибка.
    /// </summary>
    public sealed class InAppItemBuyFailed : Signal<InAppItemBuyFailedArgs>
    {
    }

    /// <summary>
    /// Класс, содержащий данные, передаваемые при возникновении ошибки при покупке внутриигрового предмета.
    /// </summary>
    public sealed class InAppItemBuyFailedArgs
    {
        /// <summary>
        /// Продукт.
        /// </summary>
        public Product Product { get; internal set; }

        /// <summary>
        /// Причина ошибки.
        /// </summary>
        public InAppPurchaseFailureReason Reason { get; internal set; }
    }
}
