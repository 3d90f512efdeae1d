/*
 * Exposes one read-only Amount value.
 */
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.Utils
{
    public interface IHasAmount
    {
        Amount Amount { get; }
    }
}
