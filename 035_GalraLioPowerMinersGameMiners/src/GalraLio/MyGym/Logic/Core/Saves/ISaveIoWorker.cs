using System.Threading.Tasks;

namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// Stores the serialized save somewhere: bound as "Offline" (a local file) and "Online"
    /// (the player's PlayFab data).
    /// </summary>
    public interface ISaveIoWorker
    {
        /// <summary>
        /// Null when nothing is stored.
        /// </summary>
        Task<byte[]> Read(string key = null);

        /// <summary>
        /// False when the data was only queued, not written yet.
        /// </summary>
        Task<bool> Write(string key, byte[] data);
    }
}
