using strange.extensions.signal.impl;

namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// Сигнал, вызывающийся при завершении процесса востановления покупок.
    /// </summary>
    public sealed class RestorePurchasesFinished : Signal<bool>
    {
    }
}
