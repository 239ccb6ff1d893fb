/*
 * Describes one export-to-file job as an archive action request. It holds the source camera,
 * archives, microphone and settings; the time selection, area and polygon mask; the output format,
 * path and password; and optional fisheye or stitching information. Most members are settable. The
 * sources, the settings and the file extension are read-only.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Export;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IExportToFileRequest : IArchiveActionRequest
    {
        Norvivio.Bl.Bookmarks.Bookmark Bookmark { get; set; }
        ICameraAdapter CameraAdapter { get; }
        IEnumerable<IArchiveDataSource> Archives { get; }
        IMicrophone Microphone { get; }
        IBaseExportSettings ExportSettings { get; }
        ICommonExportSettings CommonExportSettings { get; }

        bool IsLiveChannel { get; }
        bool IsInstantExport { get; set; }
        Image SnapshotImage { get; set; }
        TimeRange CurrentSelection { get; set; }
        string Notes { get; set; }
        /// <summary>
        /// ExportArea is a floating-point rectangle. ExportMask is a sequence of polygons, each an
        /// array of points.
        /// </summary>
        RectangleF ExportArea { get; set; }
        IEnumerable<PointF[]> ExportMask { get; set; }
        EOutputFormat FileFormat { get; set; }
        string Password { get; set; }
        string ExportFilePath { get; set; }
        string ExportFileExtension { get;}
        bool IsPrintNeeded { get; set; }
        /// <summary>
        /// Both are nullable structs and are null when not set.
        /// </summary>
        FisheyeInfo? FisheyeZoomInfo { get; set; }
        StitchingInfo? StitchingInfo { get; set; }
        /// <summary>
        /// Three mask flags: whether the mask is applied, whether it is inverted, and whether
        /// objects are unmasked.
        /// </summary>
        bool ApplyMask { get; set; }
        bool InvertMask { get; set; }
        bool UnmaskObjects { get; set; }
        /// <summary>
        /// Read-only dictionary of track filters keyed by string.
        /// </summary>
        IDictionary<string, Norvivio.Bl.Mmexport.TrackFilter> ExportMaskFilter { get; }
        IReadOnlyCollection<string> TrackDetectors { get; set;}
        bool IsVideoFragment { get; }
        bool IsNeedToProtect { get;}
    }
}
