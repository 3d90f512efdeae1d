// Plain stand-in for the Firebase SDK (Firebase namespace): the dependency check always finds everything available.
using System.Threading.Tasks;

namespace Firebase
{
    /// <summary>
    /// The dependency check completes at once with Available. It never reports a missing or
    /// disabled service, as the real check can.
    /// </summary>
    public enum DependencyStatus
    {
        Available,
        UnavailableDisabled,
        UnavailableInvalid,
        UnavilableMissing,
        UnavailablePermission,
        UnavailableUpdating,
        UnavailableUpdaterequired,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        private static readonly FirebaseApp defaultInstance = new FirebaseApp();

        public static FirebaseApp DefaultInstance => defaultInstance;

        public string Name => "[DEFAULT]";

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
