using strange.extensions.signal.impl;

namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// Сигнал, вызывающийся при запуске процесса востановления покупок.
    /// </summary>
    public sealed class RestorePurchasesProcessing : Signal
    {
    }
}
