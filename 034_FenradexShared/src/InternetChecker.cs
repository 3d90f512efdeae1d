/*
 * Turns status changes of the scene's InternetReachabilityVerifier into a boolean signal.
 * StartChecking finds the verifier, subscribes to its status changes, then sets it back to pending
 * so that a new result arrives through NetStatusChanged.
 */
namespace Fenradex.Shared
{
    [Implements]
    public class InternetChecker
    {
        private InternetReachabilityVerifier verifier;

        [Inject]
        public InternetAvailabilityChanged InternetAvailabilityChanged { get; set; }

        public void StartChecking()
        {
            verifier = UnityEngine.Object.FindObjectOfType<InternetReachabilityVerifier>();
            verifier.statusChangedDelegate += NetStatusChanged;
            // Subscribing comes first, so the status change that follows is not missed.
            ForceReverification();
        }

        private void ForceReverification()
        {
            verifier.status = InternetReachabilityVerifier.Status.PendingVerification;
        }

        private void NetStatusChanged(InternetReachabilityVerifier.Status newStatus)
        {
            switch (newStatus)
            {
                // NetVerified maps to true; Offline, Error and Mismatch all map to false.
                case InternetReachabilityVerifier.Status.NetVerified: CompleteCheck(true); break;
                case InternetReachabilityVerifier.Status.Offline: CompleteCheck(false); break;
                case InternetReachabilityVerifier.Status.Error: CompleteCheck(false); break;
                case InternetReachabilityVerifier.Status.Mismatch: CompleteCheck(false); break;
                // Any other status, such as pending, dispatches nothing.
                default: break;
            }
        }

        private void CompleteCheck(bool result)
        {
            // Listeners of the injected signal receive the mapped result.
            InternetAvailabilityChanged.Dispatch(result);
        }
    }

    [Implements]
    public class InternetAvailabilityChanged : strange.extensions.signal.impl.Signal<bool>
    {
    }
}
