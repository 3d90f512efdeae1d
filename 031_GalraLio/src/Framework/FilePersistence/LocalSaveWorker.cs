using System.IO;
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Core.Saves;
using UnityEngine;

namespace Framework.FilePersistence
{
    /// <summary>
    /// Keeps each key in its own file, &lt;persistentDataPath&gt;/&lt;key&gt;.json ("Save.json" for
    /// the game's save). Writes go to a temporary file first, so a crash never leaves half a save.
    /// </summary>
    public class LocalSaveWorker : ISaveIoWorker
    {
        public const string DefaultKey = SaveHolder.SaveKey;

        public static string PathFor(string key)
        {
            return Path.Combine(Application.persistentDataPath, (string.IsNullOrEmpty(key) ? DefaultKey : key) + ".json");
        }

        public Task<byte[]> Read(string key = null)
        {
            string path = PathFor(key);
            return Task.FromResult(File.Exists(path) ? File.ReadAllBytes(path) : null);
        }

        public Task<bool> Write(string key, byte[] data)
        {
            string path = PathFor(key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temporary = path + ".tmp";
            File.WriteAllBytes(temporary, data);
            File.Move(temporary, path, true);
            return Task.FromResult(true);
        }
    }
}
