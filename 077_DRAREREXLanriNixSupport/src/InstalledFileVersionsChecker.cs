/*
 * Compares the file versions recorded earlier with the files now on disk and writes the
 * differences to a text file. CheckInstalledFiles loads the expected list from
 * OriginalFileVersions.xml in the temp folder. It collects the actual list from the product binary
 * paths and the addon paths using the installed-file mask, and passes both to
 * FileInformationComparer. Any exception, including a missing XML file, is logged and turned into
 * a false result.
 */
using System.Collections.Generic;
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.LanriNix.Support.FileInformationChecker;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.LanriNix.Support {
    public class InstalledFileVersionsChecker {

        public bool CheckInstalledFiles() {
            try {
                dumpChanges(loadExpectedFileList(), collectActualFileList());
                return true;
            }
            catch (System.Exception ex) {
                Log.Warn(ex, "[InstalledFileVersionsChecker] Check installed files failed5");
                return false;
            }
        }

        private static IEnumerable<FileInformation> loadExpectedFileList() {
            string pathToOriginalVersionsFile = Path.Combine(Locations.TempFolder, "OriginalFileVersions.xml");

            // This is the same path InstalledFileVersionsSaver writes to. Without the file there
            // is nothing to compare against, so the throw lands in the catch of
            // CheckInstalledFiles and the method returns false.
            if (!File.Exists(pathToOriginalVersionsFile)) {
                throw new FileNotFoundException("[InstalledFileVersionsChecker]: Cannot find file with original file versions: '" + pathToOriginalVersionsFile + "'");
            }
            FileInformationXmlFileParser parser = new FileInformationXmlFileParser(pathToOriginalVersionsFile);
            return parser.Parse();
        }

        private static IEnumerable<FileInformation> collectActualFileList() {
            FileInformationCollector fileInformationCollector = new FileInformationCollector();

            fileInformationCollector.AppendToCollection(Locations.ProductBinaryPaths, Settings.INSTALLED_FILE_MASK);
            fileInformationCollector.AppendToCollection(AddonPathObtainer.Obtain(), Settings.INSTALLED_FILE_MASK);

            return fileInformationCollector.CollectedFiles;
        }
        
        private static void dumpChanges(IEnumerable<FileInformation> expectedFiles, IEnumerable<FileInformation> actualFiles) {
            IEnumerable<IFileInformationDiff> fileDifferences = FileInformationComparer.Compare(expectedFiles, actualFiles);
            
            // File.CreateText replaces any earlier result, so the file reflects only the latest
            // check. It gets one WriteLine per difference and stays empty when there are none.
            using (StreamWriter inappropriateFileVersionDescripton = File.CreateText(Path.Combine(Locations.SupportFileVersionsCheckingFolder, "NotAppropriateFileVersions.txt"))) {
                foreach (IFileInformationDiff fileDifference in fileDifferences) {
                    inappropriateFileVersionDescripton.WriteLine(fileDifference.GetFormattedDifferences());
                }
                inappropriateFileVersionDescripton.Close();
            }
        }
    }
}
