/*
 * Per-user export settings: video and snapshot formats, file size in MB, frame frequency, frame
 * rate, speed, codec, password, target folders and two flags, plus the PDF layout with a
 * background image, positions of comment, timestamp and snapshot, and text font and colour.
 * Changes are kept by Save or dropped by CancelChanges, and IsCreatedAtThisRun reports whether the
 * settings were created during the current run.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using System.Drawing;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using ExportSettings = garvito.ngp.BusinessLayer.ExportSettings;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IExportUserSettings
    {
        #region Export Settings

        EOutputFormat VideoFormat { get; set; }
        EOutputFormat SnapshotFormat { get; set; }

        int VideoFileSizeInMB { get; set; }

        ExportSettings.EFrameFrequency FrameFrequency { get; set; }

        // Frames Per Second
        float Fps { get; set; }

        float Speed { get; set; }

        Pair<string, int> AVICodec { get; set; }

        string Password { get; set; }

        /// <summary>
        /// These four members repeat the obsolete IExportSettings.
        /// </summary>
        string PathToDirectoryOfExportingVideo { get; set; }

        string PathToDirectoryOfExportingSnapshot { get; set; }

        bool IsExportSnapshotOnFreeze { get; set; }

        bool IsExportTitles { get; set; }
        #endregion

        #region PDF Export Settings

        string PDFBackgroundImagePath { get; set; }
        RectangleF PDFCommentPosition { get; set; }
        RectangleF PDFTimestampPosition { get; set; }
        RectangleF PDFSnapshotPosition { get; set; }
        Font PDFTextFont { get; set; }
        Color PDFTextColor { get; set; }
        EPdfLayout PDFLayout { get; set; }

        #endregion

        void Save();

        void CancelChanges();

        bool IsCreatedAtThisRun();
    }
}
