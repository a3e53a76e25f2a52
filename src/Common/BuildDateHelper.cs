/*
 * Reads the "BuildDate" entry from the assembly's AssemblyMetadataAttribute values and parses it
 * into a DateTime. A missing key or text that cannot be parsed gives DateTime.MinValue.
 */
using System.Reflection;

namespace CymeRel.Common
{
    /// <summary>
    /// Provides extraction of a build time stamp set as custom assembly metadata at build time
    /// </summary>
    class BuildDateHelper
    {
        public static DateTime GetBuildDate() {

            var metadataAttributes = typeof(BuildDateHelper).Assembly.GetCustomAttributes(typeof(AssemblyMetadataAttribute), false);

            // ToDictionary throws ArgumentException if two metadata attributes share a key.
            var dictionary =
                metadataAttributes
                    .OfType<AssemblyMetadataAttribute>()
                    .ToDictionary(x => x.Key, x => x.Value);

            if (dictionary == null)
            {
                return DateTime.MinValue;
            }

            string? buildDateString;
            if (!dictionary.TryGetValue("BuildDate", out buildDateString)) {
                return DateTime.MinValue;
            }

            DateTime buildDate;
            // TryParse uses the current culture, so the stamp must be in a format that culture
            // accepts.
            if (!DateTime.TryParse(buildDateString, out buildDate)) {
                return DateTime.MinValue;
            }

            return buildDate;
        }
    }
}
