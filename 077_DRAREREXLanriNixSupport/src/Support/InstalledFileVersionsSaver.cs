/*
 * Records a baseline of installed binary versions. Save gathers the product binary paths plus the
 * addon paths and collects the files matching the installed-file mask in each. It writes them to
 * OriginalFileVersions.xml in the temp folder, the file InstalledFileVersionsChecker later reads.
 * Any failure is logged as an error and not rethrown.
 */
using System.Collections.Generic;
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.LanriNix.Support.FileInformationChecker;
using DRAREREX.Framework.BaseUtils.Logging;

namespace Support {
    /// <summary>
    /// Collects files in specified path and saves informations into application directory.
    /// </summary>
    internal class InstalledFileVersionsSaver  {

        public void Save() {
            try {
                saveCollectedFiles(collectBinaryFiles(getBinaryPaths(), Settings.INSTALLED_FILE_MASK), getPathToOriginalVersionsFile());
            }
            catch (System.Exception ex) {
                Log.Error(ex, "Collecting file versions failed.");
            }
        }

        private static IEnumerable<string> getBinaryPaths() {
            // Copies ProductBinaryPaths into a new list, so adding the addon paths leaves the
            // shared collection unchanged.
            List<string> binPaths = new List<string>(Locations.ProductBinaryPaths);
            binPaths.AddRange(AddonPathObtainer.Obtain());

            return binPaths;
        }

        private static IEnumerable<FileInformation> collectBinaryFiles(IEnumerable<string> paths, string[] fileMasks) {
            FileInformationCollector collector = new FileInformationCollector();

            foreach (string binaryPath in paths) {
                collector.AppendToCollection(binaryPath, fileMasks);
            }

            return collector.CollectedFiles;
        }

        /// <summary>
        /// CreateDirectory does nothing to an existing folder and returns its info either way, so
        /// this works on every call.
        /// </summary>
        private static string getPathToOriginalVersionsFile() {
            // Only the wizard's first step makes the temp folder, so a first "-s" run makes it here.
            return Path.Combine(Directory.CreateDirectory(Locations.TempFolder).FullName, "OriginalFileVersions.xml");
        }

        private static void saveCollectedFiles(IEnumerable<FileInformation> collectedBinaryFiles, string outputFileName) {
            FileInformationXmlFileSaver fileInformationXmlFileSaver = new FileInformationXmlFileSaver(outputFileName);
            fileInformationXmlFileSaver.Save(collectedBinaryFiles);
        }
    }
}
