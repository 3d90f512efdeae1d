/*
 * Gives readers the current InternetStatus through one read-only property.
 */
namespace GalraLio.Networking
{
    public interface IInternetStatusProvider
    {
        InternetStatus CurrentStatus { get; }
    }
}
