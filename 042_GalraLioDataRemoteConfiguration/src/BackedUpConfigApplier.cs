using System.Collections.Generic;
using System.Linq;

namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// Reads each key from Primary (remote) and falls back on Secondary (the shipped configs)
    /// for keys Primary does not have.
    /// </summary>
    public class BackedUpConfigApplier : IConfigProvider
    {
        public IConfigProvider Primary { get; set; }

        public IConfigProvider Secondary { get; set; }

        public IEnumerable<string> Keys => Primary.Keys.Union(Secondary.Keys).ToList();

        public bool TryGetValue(string key, out string value)
        {
            return Primary.TryGetValue(key, out value) || Secondary.TryGetValue(key, out value);
        }
    }
}
