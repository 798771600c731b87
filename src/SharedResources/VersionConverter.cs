/*
 * Turns a dotted version string into a System.Version. It reads up to four integer parts in order
 * and uses 0 for any part not given, so "2.5" becomes 2.5.0.0.
 */
using System;

namespace SharedResources
{
    public static class VersionConverter
    {
        /// <summary>
        /// Converts string version to Version object and returns
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static Version Convert(string version)
        {
            // Split throws on a null string. An empty string yields one empty part, which fails
            // TryParse and throws "Invalid Version Format".
            string[] versionParts = version.Split('.');

            int major = 0;

            if (versionParts.Length > 0)
            {
                if (!int.TryParse(versionParts[0], out major))
                    throw new Exception("Invalid Version Format - " + version);
            }

            int minor = 0;
            if (versionParts.Length > 1)
            {
                if (!int.TryParse(versionParts[1], out minor))
                    throw new Exception("Invalid Version Format - " + version);
            }

            int combat = 0;
            if (versionParts.Length > 2)
            {
                if (!int.TryParse(versionParts[2], out combat))
                    throw new Exception("Invalid Version Format - " + version);
            }

            int revision = 0;
            if (versionParts.Length > 3)
            {
                if (!int.TryParse(versionParts[3], out revision))
                    throw new Exception("Invalid Version Format - " + version);
            }

            // Parts past the fourth are ignored, so "1.2.3.4.9" gives 1.2.3.4. A negative part
            // such as "1.-2" parses, but the Version constructor then throws
            // ArgumentOutOfRangeException.
            return new Version(major, minor, combat, revision);
        }
    }
}
