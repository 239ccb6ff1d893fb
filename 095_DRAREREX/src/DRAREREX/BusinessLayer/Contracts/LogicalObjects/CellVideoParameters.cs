using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// How the video of a layout cell is shown: the settings a video channel saves with
    /// GetParameters and restores with SetParameters, kept with the cell.
    /// </summary>
    [Serializable]
    public class CellVideoParameters : IEquatable<CellVideoParameters>
    {
        public CellVideoParameters()
        {
            Tracks = new string[0];
            SearchPatterns = new string[0];
            EquipmentInfo = EquipmentInfo.Empty;
            DefaultZoomInfo = DefaultDigitalZoomParameters.Empty;
            PlaySpeed = new Tuple<int, uint, bool>(1, 1, false);
            ShowTextSourceFlags = new Dictionary<string, bool>();
        }

        /// <summary>
        /// From the cell of a layout message. The message holds no play speed, which stays normal.
        /// </summary>
        public CellVideoParameters(Norvivio.Bl.Layout.VideoParameters parameters)
            : this()
        {
            Microphone = parameters.Microphone;
            AudioVolume = parameters.AudioVolume;
            ShowTrackingEnabled = parameters.ShowTracking;
            AutoTrackingEnabled = parameters.AutoTracking;
            AutoFitEnabled = parameters.AutoFit;
            VisualizationFilterId = (int)parameters.VideoFilter;
            RotationAngle = parameters.RotateAngle;
            ShowTextSourceFlags = parameters.ShowTextSourceFlags.ToDictionary(pair => pair.Key, pair => pair.Value);
            // Auto, High and Low have the same numbers in both enums.
            StreamResolution = (CameraStreamResolution)(int)parameters.StreamResolution;
            if (parameters.EquipmentInfo != null)
            {
                EquipmentInfo = new EquipmentInfo(parameters.EquipmentInfo);
            }
            if (parameters.DefaultZoomInfo != null)
            {
                DefaultZoomInfo = new DefaultDigitalZoomParameters(parameters.DefaultZoomInfo);
            }
            ShouldConnectToArchive = parameters.ShouldConnectToArchive;
            AspectRatioType = parameters.AspectRatioType;
            VideoStream = parameters.VideoStream;
            OverlayTextEnabled = parameters.ShowOverlayText;
            PanomorphViewType = parameters.PanomorphViewType == Norvivio.Bl.Layout.VideoParameters.Types.EPanomorphViewType.Perimeter
                ? PanomorphViewType.Perimeter
                : PanomorphViewType.PTZ;
            ShowMaskingEnabled = parameters.ShowMasking;
            Tracks = parameters.Tracks?.Values.ToArray() ?? new string[0];
            SearchPatterns = parameters.SearchPatterns?.Values.ToArray() ?? new string[0];
        }

        /// <summary>
        /// Equipment info and zoom are copied as well; the arrays and the flag map are new.
        /// </summary>
        public CellVideoParameters(CellVideoParameters other)
        {
            Microphone = other.Microphone;
            AudioVolume = other.AudioVolume;
            OverlayTextEnabled = other.OverlayTextEnabled;
            ShowTrackingEnabled = other.ShowTrackingEnabled;
            ShowMaskingEnabled = other.ShowMaskingEnabled;
            AutoFitEnabled = other.AutoFitEnabled;
            AutoTrackingEnabled = other.AutoTrackingEnabled;
            Tracks = other.Tracks?.ToArray();
            SearchPatterns = other.SearchPatterns?.ToArray();
            StreamResolution = other.StreamResolution;
            VideoStream = other.VideoStream;
            VisualizationFilterId = other.VisualizationFilterId;
            EquipmentInfo = other.EquipmentInfo?.Clone();
            DefaultZoomInfo = other.DefaultZoomInfo?.Clone();
            ShouldConnectToArchive = other.ShouldConnectToArchive;
            PlaySpeed = other.PlaySpeed;
            RotationAngle = other.RotationAngle;
            ShowTextSourceFlags = other.ShowTextSourceFlags == null ? null : new Dictionary<string, bool>(other.ShowTextSourceFlags);
            PanomorphViewType = other.PanomorphViewType;
            AspectRatioType = other.AspectRatioType;
        }

        /// <summary>
        /// A new instance on each access, so that a caller may fill it in.
        /// </summary>
        public static CellVideoParameters Empty => new CellVideoParameters();

        // The monitor's test (119 MonitorController) for parameters that differ in nothing from Empty.
        public bool IsEmpty => Equals(Empty);

        public string Microphone { get; set; }

        public int AudioVolume { get; set; }

        public bool OverlayTextEnabled { get; set; }

        public bool ShowTrackingEnabled { get; set; }

        public bool ShowMaskingEnabled { get; set; }

        public bool AutoFitEnabled { get; set; }

        public bool AutoTrackingEnabled { get; set; }

        /// <summary>
        /// The detector sources whose tracks are shown.
        /// </summary>
        public string[] Tracks { get; set; }

        /// <summary>
        /// The search queries shown in the cell.
        /// </summary>
        public string[] SearchPatterns { get; set; }

        public CameraStreamResolution StreamResolution { get; set; }

        /// <summary>
        /// The access point of the stream chosen by hand.
        /// </summary>
        public string VideoStream { get; set; }

        /// <summary>
        /// 0 and below: no filter.
        /// </summary>
        public int VisualizationFilterId { get; set; }

        public EquipmentInfo EquipmentInfo { get; set; }

        public DefaultDigitalZoomParameters DefaultZoomInfo { get; set; }

        public bool ShouldConnectToArchive { get; set; }

        /// <summary>
        /// Multiplier, divider and pause of the play speed.
        /// </summary>
        public Tuple<int, uint, bool> PlaySpeed { get; set; }

        public int RotationAngle { get; set; }

        /// <summary>
        /// Visibility of the text sources by their live address.
        /// </summary>
        public IDictionary<string, bool> ShowTextSourceFlags { get; set; }

        public PanomorphViewType PanomorphViewType { get; set; }

        public Norvivio.Bl.Layout.VideoParameters.Types.EAspectRatioType AspectRatioType { get; set; }

        public CellVideoParameters Clone()
        {
            return new CellVideoParameters(this);
        }

        public bool Equals(CellVideoParameters other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Microphone == other.Microphone &&
                   AudioVolume == other.AudioVolume &&
                   OverlayTextEnabled == other.OverlayTextEnabled &&
                   ShowTrackingEnabled == other.ShowTrackingEnabled &&
                   ShowMaskingEnabled == other.ShowMaskingEnabled &&
                   AutoFitEnabled == other.AutoFitEnabled &&
                   AutoTrackingEnabled == other.AutoTrackingEnabled &&
                   Tracks.CollectionEquals(other.Tracks) &&
                   SearchPatterns.CollectionEquals(other.SearchPatterns) &&
                   StreamResolution == other.StreamResolution &&
                   VideoStream == other.VideoStream &&
                   VisualizationFilterId == other.VisualizationFilterId &&
                   (EquipmentInfo == null ? other.EquipmentInfo == null : other.EquipmentInfo != null && EquipmentInfo.Equals(other.EquipmentInfo)) &&
                   DefaultDigitalZoomParameters.Equals(DefaultZoomInfo, other.DefaultZoomInfo) &&
                   ShouldConnectToArchive == other.ShouldConnectToArchive &&
                   Equals(PlaySpeed, other.PlaySpeed) &&
                   RotationAngle == other.RotationAngle &&
                   ShowTextSourceFlags.CollectionEqualsWithoutOrder(other.ShowTextSourceFlags) &&
                   PanomorphViewType == other.PanomorphViewType &&
                   AspectRatioType == other.AspectRatioType;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CellVideoParameters);
        }

        /// <summary>
        /// Over the plain values only, which Equals compares as well.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Microphone, AudioVolume, StreamResolution, VideoStream,
                VisualizationFilterId, ShouldConnectToArchive, RotationAngle, PanomorphViewType, AspectRatioType);
        }
    }
}
