/*
 * Builds a plain-text report of every logical drive. GetReport takes the drive roots from
 * Directory.GetLogicalDrives, formats each one with generateDriveInfo and appends the blocks after
 * a fixed heading. A drive gets the full block (type, format, readiness, root, label and three
 * sizes in megabytes) when all its properties can be read. If reading any of them throws, it gets
 * a short error block naming the drive instead, so one bad drive never stops the report.
 */
using System;
using System.IO;
using System.Text;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.LanriNix.Support {
    /// <summary>
    /// Class provides application with drives information
    /// </summary>
    public static class DrivesReport {

        #region Options

        /// <summary>
        /// Placeholders {0} to {8} match, in order, the nine arguments passed in generateDriveInfo,
        /// so adding a field means changing both places. Every line ends with CRLF.
        /// </summary>
        private const string DRIVER_PATTERN = "\r\n" +
                                                  "    Name -                  {0}" + "\r\n" +
                                                  "        Drive type -            {1}" + "\r\n" +
                                                  "        Drive format -          {2}" + "\r\n" +
                                                  "\r\n" +
                                                  "        Is ready -              {3}" + "\r\n" +
                                                  "        Root directory -        {4}" + "\r\n" +
                                                  "\r\n" +
                                                  "        Volume label -          {5}" + "\r\n" +
                                                  "        Total size -            {6} Mb" + "\r\n" +
                                                  "        Total free space -      {7} Mb" + "\r\n" +
                                                  "        Available free space -  {8} Mb" + "\r\n" +
                                                  "\r\n";

        /// <summary>
        /// Used when DriveInfo throws. Only {0} is filled, with the drive path exactly as
        /// GetLogicalDrives returned it, for example a drive root.
        /// </summary>
        private const string ERROR_PATTERN = "\r\n" +
                                             "    Name -                  {0}" + "\r\n" +
                                             "        Can not access to drive." + "\r\n";

        #endregion

        #region Private variables

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext(typeof(DrivesReport));

        #endregion

        /// <summary>
        /// Function for access to drives report
        /// </summary>
        /// <returns>Drives report</returns>
        public static string GetReport() {
            // The heading has no line break of its own; each drive block starts with CRLF, so it
            // begins on a new line.
            StringBuilder report = new StringBuilder("Report for volumes");
            foreach (string driveInfo in Directory.GetLogicalDrives()) {
                report.Append(generateDriveInfo(driveInfo));
            }
            return report.ToString();

        }

        /// <summary>
        /// Generate information about drive by drive path
        /// </summary>
        /// <param name="drive">Drive</param>
        /// <returns>Drive information by path</returns>
        private static string generateDriveInfo(string drive) {
            // DriveFormat, VolumeLabel and the size properties throw IOException on a drive that
            // is not ready, such as an empty optical drive. The whole format call therefore sits
            // inside the try and falls back to the error block.
            try {
                DriveInfo driveInfo = new DriveInfo(drive);

                return String.Format(
                    DRIVER_PATTERN,
                    driveInfo.Name,
                    driveInfo.DriveType,
                    driveInfo.DriveFormat,

                    driveInfo.IsReady,
                    driveInfo.RootDirectory,

                    driveInfo.VolumeLabel,
                    byteToMb(driveInfo.TotalSize),
                    byteToMb(driveInfo.TotalFreeSpace),
                    byteToMb(driveInfo.AvailableFreeSpace)
                    );

            } catch (Exception ex) {
                Log.Warn(ex, "Can not access to drive info of " + drive);
                return String.Format(ERROR_PATTERN, drive);

            }
        }

        /// <summary>
        /// Convert byte to megabyte
        /// </summary>
        /// <param name="bytes">Size in Byte</param>
        /// <returns>Size in Mb</returns>
        private static double byteToMb(long bytes) {
            // Divides by 1024 * 1024 = 1048576 and rounds to two decimals. For example, 5368709120
            // bytes gives 5120 and 1572864 bytes gives 1.5.
            const int KB_IN_MB = 1024;
            const int BYTE_IN_MB = KB_IN_MB * KB_IN_MB;

            return Math.Round(bytes / (double)(BYTE_IN_MB), 2);
        }
    }
}
