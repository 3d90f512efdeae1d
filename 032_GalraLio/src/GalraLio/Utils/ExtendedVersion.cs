/*
 * Splits a version string at its dash into a version and a commit. For example, "1.2.3-abc" gives
 * "1.2.3" and commit "abc". The version part converts to System.Version or to a sortable number.
 */
using System;

namespace GalraLio.Utils
{
    public class ExtendedVersion
    {
        private readonly string version;
        public string Commit { get; }

        public ExtendedVersion(string version)
        {
            if (version.Contains("-"))
            {
                var split = version.Split('-');
                this.version = split[0];
                Commit = split[1];
                return;
            }
            
            this.version = version;
        }

        public Version ToVersion()
        {
            return new Version(version);
        }

        public long ToNumeric()
        {
            var parsed = new Version(version);
            var build = parsed.Build == -1 ? 0 : parsed.Build;
            // 1.2.3 formats to "0102000003", which parses as 102000003; a missing build counts as
            // 0.
            var convert = string.Format("{0:00}{1:00}{2:000000}", new object[]{parsed.Major, parsed.Minor, build});
            return long.Parse(convert);
        }
    }
}
