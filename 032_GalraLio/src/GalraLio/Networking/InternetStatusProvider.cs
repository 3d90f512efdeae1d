/*
 * Reports Available only when the reachability verifier's status is NetVerified; every other
 * status counts as Unavailable.
 */
namespace GalraLio.Networking
{
    public class InternetStatusProvider : IInternetStatusProvider
    {
        public InternetStatus CurrentStatus => InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified
            ? InternetStatus.Available
            : InternetStatus.Unavailable;
    }
}
