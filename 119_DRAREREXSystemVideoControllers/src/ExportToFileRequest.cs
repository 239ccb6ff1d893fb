/*
 * Holds one export-to-file request. The constructor receives the required settings, camera and
 * sources, and settable properties carry the area, mask, format, password and output options.
 * Derived properties classify the format and pick the output extension, and a password turns most
 * formats into a protected zip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Mmexport;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Export;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using FisheyeInfo = DRAREREX.BusinessLayer.Contracts.Export.FisheyeInfo;

namespace DRAREREX.System.Video.Controllers
{
  public class ExportToFileRequest : IExportToFileRequest
  {
    /// <summary>
    /// The two settings objects, the camera adapter and its Camera are passed through
    /// ArgumentNotNull, while archives and microphone are stored as given. Camera is checked after
    /// CameraAdapter is assigned, since it is read through that property.
    /// </summary>
    public ExportToFileRequest(IBaseExportSettings exportSettings, ICommonExportSettings commonExportSettings, ICameraAdapter cameraAdapter,
                               IEnumerable<IArchiveDataSource> archives, IMicrophone microphone, TimeRange currentSelection)
    {
      CommonExportSettings = commonExportSettings.ArgumentNotNull(nameof(commonExportSettings));
      ExportSettings = exportSettings.ArgumentNotNull(nameof(exportSettings));
      CameraAdapter = cameraAdapter.ArgumentNotNull(nameof(cameraAdapter));
      Archives = archives;
      Microphone = microphone;
      CameraAdapter.Camera.ArgumentNotNull(nameof(CameraAdapter.Camera));
      CurrentSelection = currentSelection;
    }

    public Bookmark Bookmark { get; set; }
    public ICameraAdapter CameraAdapter { get; }
    public IEnumerable<IArchiveDataSource> Archives { get; set; }
    public IMicrophone Microphone { get; set; }
    public IBaseExportSettings ExportSettings { get; }
    public ICommonExportSettings CommonExportSettings { get; }
    public bool IsLiveChannel { get; set; }
    public TimeRange CurrentSelection { get; set; }
    public string Notes { get; set; }

    /// <summary>
    /// Every format other than Jpeg and Pdf counts as a video fragment, including ExeBuilder and
    /// Mkv.
    /// </summary>
    public bool IsVideoFragment => !FileFormat.In(EOutputFormat.Jpeg, EOutputFormat.Pdf);
    /// <summary>
    /// A non-empty password requests protection for every format except ExeBuilder. For example,
    /// Mp4 with a password is protected and gets "zip", while ExeBuilder with a password is not and
    /// keeps "exe".
    /// </summary>
    public bool IsNeedToProtect => FileFormat != EOutputFormat.ExeBuilder && !String.IsNullOrEmpty(Password);
    public RectangleF ExportArea { get; set; }
    public IEnumerable<PointF[]> ExportMask { get; set; }
    public EOutputFormat FileFormat { get; set; }
    public string Password { get; set; }
    public string ExportFilePath { get; set; }
    public bool IsPrintNeeded { get; set; }
    public FisheyeInfo? FisheyeZoomInfo { get; set; }
    public StitchingInfo? StitchingInfo { get; set; }
    public bool IsInstantExport { get; set; }
    public Image SnapshotImage { get; set; }
    public bool ApplyMask { get; set; }
    public string MaskDetector { get; set; }

    /// <summary>
    /// Created empty for each request and never replaced; callers add filters to it.
    /// </summary>
    public IDictionary<string, TrackFilter> ExportMaskFilter { get; } = new Dictionary<string, TrackFilter>();

    public bool InvertMask { get; set; }
    public bool UnmaskObjects { get; set; }
    public IReadOnlyCollection<string> TrackDetectors { get; set; }
    public string ExportFileExtension => getExportFileExtension(FileFormat, IsNeedToProtect);

    /// <summary>
    /// Returns the extension without a leading dot. Protection takes precedence over the format,
    /// and a format not listed yields an empty string.
    /// </summary>
    private string getExportFileExtension(EOutputFormat format, bool isNeedToProtect)
    {
      if (isNeedToProtect)
      {
        return "zip";
      }

      switch (format)
      {
        case EOutputFormat.Pdf:
          return "pdf";
        case EOutputFormat.Jpeg:
          return "jpg";
        case EOutputFormat.Mkv:
          return "mkv";
        case EOutputFormat.Avi:
          return "avi";
        case EOutputFormat.ExeBuilder:
          return "exe";
        case EOutputFormat.Mp4:
          return "mp4";
        default:
          return "";
      }
    }
  }
}
