/*
 * Writes one line per installed program, as returned by InstalledProgramInfoCollector, into
 * InstalledProgramsInformation.csv in the report folder. Columns are separated by the current
 * culture's list separator. No header row is written by this code.
 */
using System.IO;
using System.Text;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.UI.LocalizableResources;
using Support;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class GetInstalledProgramsInfoOperation : AbstractOperation
    {
        public GetInstalledProgramsInfoOperation()
        {
            Description = StringResources.GetInstalledProgramsInfoOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            saveToFile(Path.Combine(Locations.ReportFolder, "InstalledProgramsInformation.csv"), getInstalledProgramInformation());
            return true;
        }

        private static void saveToFile(string filePath, string textData)
        {
            // Encoding.UTF8 writes a byte-order mark at the start of the file, and the false
            // argument replaces any existing file.
            using (var fs = new StreamWriter(filePath, false, Encoding.UTF8))
            {
                fs.Write(textData);
            }
        }

        private static string getInstalledProgramInformation()
        {
            var programInfoStringBuilder = new StringBuilder();
            var collector = new InstalledProgramInfoCollector();
            // The separator follows the culture, for example "," under en-US and ";" under many
            // European cultures, so the output matches the local list separator.
            var columnSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            foreach (var programInfo in collector.Collect())
            {
                // Each program's ToFormattedString receives the separator and yields one row; an
                // empty collection yields an empty file.
                programInfoStringBuilder.AppendLine(programInfo.ToFormattedString(columnSeparator));
            }

            return programInfoStringBuilder.ToString();
        }
    }
}
