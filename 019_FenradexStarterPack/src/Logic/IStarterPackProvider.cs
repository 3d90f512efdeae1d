/*
 * Reports whether a starter pack can be offered and exposes its store item.
 */
using GalraLio.MyGym.Logic.Currencies;

namespace Fenradex.StarterPack.Logic
{
    public interface IStarterPackProvider
    {
        bool IsStarterPackAvailable { get; }
        StarterPackStoreItem StarterPack { get; }
    }
}
