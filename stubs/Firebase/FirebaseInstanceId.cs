// Plain stand-in for Firebase Instance ID (Firebase.InstanceId): one token per process.
using System;
using System.Threading.Tasks;

namespace Firebase.InstanceId
{
    /// <summary>
    /// The token is a random GUID made once per process, not one issued by Firebase, and the id is
    /// its first 11 characters.
    /// </summary>
    public sealed class FirebaseInstanceId
    {
        private static readonly FirebaseInstanceId defaultInstance = new FirebaseInstanceId();
        private readonly string token = Guid.NewGuid().ToString("N");

        public static FirebaseInstanceId DefaultInstance => defaultInstance;

        public Task<string> GetTokenAsync()
        {
            return Task.FromResult(token);
        }

        public Task<string> GetIdAsync()
        {
            return Task.FromResult(token.Substring(0, 11));
        }
    }
}
