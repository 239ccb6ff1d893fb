/*
 * Turns one camera's status record into what the status board shows: column captions, per-column
 * text, tool-tip text and severity indicators. Every value except CommonStateSeverity is computed
 * from the wrapped ICameraStatusInfo on each read, so it follows later changes to that record.
 * CommonStateSeverity is fixed when the presenter is built. Numeric values use -1 to mean no
 * value, and formatValue turns that into an empty string before any formatter runs. Title and the
 * value arrays line up by position, so a column must be added to both at the same place.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

#endregion

namespace DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo
{
    public class CameraStatusInfoPresenter : ICameraStatusInfoObject
    {
        private const int ONE_HUNDRED_PERCENT    = 100;
        /// <summary>
        /// FPSPercentState thresholds in percent: below 20 is Alert, 20 to 69 is Warning, and 70 or
        /// above is Ok.
        /// </summary>
        private const int TOP_RED_VALUE          = 20;
        private const int TOP_YELLOW_VALUE       = 70;

        #region Fields

        private readonly ICameraStatusInfo _cameraInfo;

        /// <summary>
        /// Caption list cached on the first read of Title.
        /// </summary>
        private IEnumerable<String> _titles;

        #endregion

        #region Construction

        public CameraStatusInfoPresenter(ICameraStatusInfo cameraInfo)
        {
            _cameraInfo = cameraInfo;
            // Must run after _cameraInfo is assigned, since every property it reads goes through
            // that field.
            CommonStateSeverity = getCommonObjectState();
        }

        #endregion

        #region Public properties

        public static String HighResolutionFPSColumnName
        {
            get { return StringResources.CameraStatusInfo_HighResolutionFPS; }
        }

        public static String ArchiveDepthColumnName
        {
            get { return StringResources.CameraStatusInfo_ArchiveDepth; }
        }

        public static String ReplicationFinishEstimationColumnName
        {
            get { return StringResources.CameraStatusInfo_ReplicationFinishEstimation; }
        }

        public static String AverageArchiveRecordTimeColumnName
        {
            get { return StringResources.CameraStatusInfo_AverageArchiveRecordTime; }
        }

        public static String DegradationColumnName
        {
            get { return StringResources.CameraStatusInfo_Degradation; }
        }

        public static String MotionColumnName
        {
            get { return StringResources.CameraStatusInfo_Motion; }
        }

        public static String ReplacementColumnName
        {
            get { return StringResources.CameraStatusInfo_Replacement; }
        }

        public static String CameraNameColumnName
        {
            get { return StringResources.CameraStatusInfoPresenter_CameraName; }
        }

        #endregion

        #region Implementation of IStatusInfoObject

        public ICameraStatusInfo StatusInfo
        {
            get { return _cameraInfo; }
        }

        public string DisplayName
        {
            get { return _cameraInfo.CameraName; }
        }

        /// <summary>
        /// Truncated share of actual to maximum archive frame rate, capped at 100: 12.5 of 25 gives
        /// 50, and 30 of 25 gives 100. A camera that is not alive gives -1, shown as empty text,
        /// and a zero maximum gives 0 instead of a division by zero.
        /// </summary>
        public Int32 FPSPercent
        {
            get
            {
                if (!_cameraInfo.IsAlive)
                {
                    return -1;
                }
                if (_cameraInfo.MaxArchiveFPS == 0)
                {
                    return 0;
                }
                var actualFps = (Int32)(_cameraInfo.ActualArchiveFPS / _cameraInfo.MaxArchiveFPS * ONE_HUNDRED_PERCENT);
                return Math.Min(actualFps, ONE_HUNDRED_PERCENT);
            }
        }

        public Int64 ArchiveDepth
        {
            get
            {
                // A disabled camera, a camera without an archive or a missing times array each
                // yield -1, so the depth text is empty.
                if (Disabled || !_cameraInfo.HasArchive || _cameraInfo.ArchiveAverageRecordTimes == null)
                {
                    return -1;
                }
                // Only non-empty archive borders count. The depth runs from the earliest begin to
                // the latest end across all of them, gaps included: borders 10:00–12:00 and
                // 11:00–14:00 give 10:00–14:00, which is 14400 seconds.
                var depth = _cameraInfo.ArchiveAverageRecordTimes
                    .Where(a => !a.ArchiveBorder.IsEmpty())
                    .Select(a => a.ArchiveBorder)
                    .ToArray();
                if (depth.Length == 0)
                {
                    return -1;
                }
                var intervals = new TimeRange(depth.Min(border => border.Begin),
                                              depth.Max(border => border.End));
                // Convert.ToInt64 rounds to whole seconds; an empty combined range still maps to
                // -1.
                return (intervals.IsEmpty()) ? -1 : Convert.ToInt64(intervals.Span.TotalSeconds);
            }
        }

        public ArchiveAverageRecordTime[] ArchiveAverageRecordTimes
        {
            get
            {
                // Uses the same conditions as ArchiveDepth, but returns an empty array instead of
                // -1.
                return Disabled || !_cameraInfo.HasArchive || _cameraInfo.ArchiveAverageRecordTimes == null
                    ? Array.Empty<ArchiveAverageRecordTime>()
                    : _cameraInfo.ArchiveAverageRecordTimes;
            }
        }

        public IEnumerable<String> ArchiveAverageRecordTimesText
        {
            get
            {
                // Each entry is the archive name, a colon and its record time formatted as
                // seconds; a record time of -1 leaves the text after the colon empty.
                return ArchiveAverageRecordTimes.Select(
                    time => time.ArchiveDisplayName + ": " + formatValue(time.RecordTime, formatTime));
            }
        }

        public String FPSPercentText
        {
            get { return formatValue(FPSPercent, getPercentString); }
        }

        public String MaxArchiveDepthText
        {
            get { return formatValue(ArchiveDepth, formatArchiveDepth); }
        }

        public Boolean IsAlive
        {
            get { return _cameraInfo.IsAlive; }
        }

        public bool HasArchiveReplicas
        {
            get { return _cameraInfo.HasArchiveReplicas; }
        }

        public TimeSpan? ReplicationFinishEstimation
        {
            get { return _cameraInfo.ReplicationFinishEstimation; }
        }

        public String ReplicationFinishEstimationText
        {
            get
            {
                // Empty when no estimate is known.
                if (!ReplicationFinishEstimation.HasValue)
                {
                    return String.Empty;
                }
                return formatTime(ReplicationFinishEstimation.Value);
            }
        }

        public IEnumerable<String> Title
        {
            get
            {
                // Rebuilt only when missing or empty; the first caption is an empty string, which
                // ToolTipInfos skips.
                if (_titles == null || !_titles.Any())
                {
                    _titles = new List<String>
                    {
                        String.Empty,
                        CameraNameColumnName,
                        HighResolutionFPSColumnName,
                        ArchiveDepthColumnName,
                        AverageArchiveRecordTimeColumnName,
                        ReplicationFinishEstimationColumnName,
                        DegradationColumnName,
                        MotionColumnName,
                        ReplacementColumnName
                    };
                }
                return _titles;
            }
        }

        public IEnumerable<object> FullTextViewInfo
        {
            get
            {
                // Eight values in the order of Title after its empty first caption; the record
                // times go in as the raw array, not as text.
                return new object[]
                {
                    DisplayName,
                    FPSPercentText,
                    MaxArchiveDepthText,
                    ArchiveAverageRecordTimes,
                    ReplicationFinishEstimationText,
                    getDetectorState(_cameraInfo.IsDegradationDetectorActive),
                    getDetectorState(_cameraInfo.IsMovingDetectorActive),
                    getDetectorState(_cameraInfo.IsSceneChangeDetectorActive)
                };
            }
        }

        public List<KeyValuePair<string, string>> ToolTipInfos
        {
            get
            {
                var infoText = new[]
                {
                    DisplayName,
                    FPSPercentText,
                    MaxArchiveDepthText,
                    String.Join(", ", ArchiveAverageRecordTimesText.ToArray()),
                    ReplicationFinishEstimationText,
                    getDetectorState(_cameraInfo.IsDegradationDetectorActive),
                    getDetectorState(_cameraInfo.IsMovingDetectorActive),
                    getDetectorState(_cameraInfo.IsSceneChangeDetectorActive)
                };
                // Skip(1) drops the empty caption so each of the eight remaining captions pairs
                // with the infoText value at the same index; every caption needs a value at its
                // index.
                return
                    Title
                        .Skip(1)
                        .Select((columnName, index) => new KeyValuePair<string, string>(columnName, infoText[index]))
                        .ToList();
            }
        }

        public String ToolTipInfo
        {
            get
            {
                // A camera that is not alive gets no tool tip at all.
                if (!_cameraInfo.IsAlive)
                {
                    return String.Empty;
                }
                
                var sb = new StringBuilder();
                sb.AppendFormat("{0}: {1}, ", HighResolutionFPSColumnName, FPSPercentText);

                // Archive depth, record times and the replication estimate appear only when the
                // camera has an archive.
                if(_cameraInfo.HasArchive)
                {
                    sb.AppendFormat("{0}: {1}, ", ArchiveDepthColumnName, MaxArchiveDepthText);
                    sb.AppendFormat("{0}: [{1}], ", AverageArchiveRecordTimeColumnName, String.Join(", ", ArchiveAverageRecordTimesText.ToArray()));
                    sb.AppendFormat("{0}: {1}, ", ReplicationFinishEstimationColumnName, ReplicationFinishEstimationText);
                }

                // Detectors are listed as replacement, degradation, motion, unlike the column
                // order; this last part has no trailing separator.
                sb.AppendFormat("{0}: {1}, {2}: {3}, {4}: {5}", 
                    ReplacementColumnName, getDetectorState(_cameraInfo.IsSceneChangeDetectorActive),
                    DegradationColumnName, getDetectorState(_cameraInfo.IsDegradationDetectorActive),
                    MotionColumnName, getDetectorState(_cameraInfo.IsMovingDetectorActive)
                );

                return sb.ToString();
            }
        }


        // UI Indicators
        public StatusSeverity FPSPercentState
        {
            get
            {
                // -1 means the camera is not alive and maps to Ok here; getCommonObjectState
                // handles a camera that is not alive separately, as Alert.
                return FPSPercent != -1
                    ? CameraStatusInfo.GetStateFor(TOP_RED_VALUE, TOP_YELLOW_VALUE, FPSPercent)
                    : StatusSeverity.Ok;
            }
        }

        public Boolean IsLoading
        {
            get { return !_cameraInfo.IsRealData; }
        }

        public Boolean Disabled
        {
            get { return !_cameraInfo.IsEnabled; }
        }

        public StatusSeverity CommonStateSeverity { get; }

        #endregion

        #region private methods

        private String getPercentString(Int64 indicator)
        {
            return String.Format("{0}%", indicator);
        }

        private String getDetectorState(Boolean currentState)
        {
            // A disabled camera shows an empty cell whatever the flag says.
            if (!StatusInfo.IsEnabled)
                return String.Empty;

            return currentState 
                ? StringResources.CameraStatusInfo_Yes
                : StringResources.CameraStatusInfo_No;
        }

        /// <summary>
        /// Checks run in order: loading gives Ok, then disabled gives Unknown, then not alive gives
        /// Alert. Only a live, enabled camera with real data gets its frame-rate severity.
        /// </summary>
        private StatusSeverity getCommonObjectState()
        {
            if (IsLoading)
            {
                return StatusSeverity.Ok;
            }
            if (Disabled)
            {
                return StatusSeverity.Unknown;
            }
            return !IsAlive
                ? StatusSeverity.Alert
                : FPSPercentState;
        }

        private String formatTime(TimeSpan value)
        {
            return value.FormatAsDaysOrMinutesWithPostfix(true);
        }

        /// <summary>
        /// Treats the value as seconds.
        /// </summary>
        private String formatTime(Int64 value)
        {
            return formatTime(TimeSpan.FromSeconds(value));
        }

        /// <summary>
        /// Static, so the setting is read once from IConfigurationStorage and then shared by every
        /// presenter for the rest of the process.
        /// </summary>
        private static bool? _detailedTimeForArchiveDepth;

        private String formatArchiveDepth(Int64 value)
        {
            _detailedTimeForArchiveDepth ??= DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>().DetailedTimeForArchiveDepth;
            var tempValue = TimeSpan.FromSeconds(value);
            if (!_detailedTimeForArchiveDepth.Value)
            {
                return formatTime(tempValue);
            }

            // The detailed form is total hours, then two-digit minutes and seconds: 93784 seconds
            // gives 26:03:04.
            return $"{(int)tempValue.TotalHours}:{tempValue.Minutes:00}:{tempValue.Seconds:00}";
        }

        private String formatValue(Int64 value, Func<Int64, String> formatter)
        {
            // -1 is the shared no-value marker; any other number, including 0, goes to the
            // formatter, so zero percent prints as 0%.
            return value == -1 ? String.Empty : formatter(value);
        }
        #endregion
    }
}
