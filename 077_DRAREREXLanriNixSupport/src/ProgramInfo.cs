/*
 * Name and version pair for one installed program.
 */
namespace DRAREREX.LanriNix.Support {
    internal class ProgramInfo {
        public string Name;
        public string Version;

        public ProgramInfo(string name, string version) {
            Name = name;
            Version = version;
        }

        /// <summary>
        /// The delimiter goes between name and version: ("App", "1.2", ": ") gives "App: 1.2".
        /// </summary>
        public string ToFormattedString(string delimiter) {
            return string.Format("{0}{2}{1}", Name, Version, delimiter);
        }
    }
}
