/*
 * Stores a camera's panomorph display settings together with fisheye circle calibrations kept per
 * stream quality, and writes them to and reads them from .NET runtime serialization. The class
 * holds the calibrations as a dictionary from quality to circle array, while the explicit
 * interface view exposes only the High quality list, so writing through the interface replaces the
 * whole dictionary. Every constructor ends in initializeSettings, which leaves the dictionary
 * non-null. Serialization writes the calibration twice, once as full arrays and once as the first
 * circle per quality, and reading prefers the full arrays.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    [Serializable]
    public class ImmervisionPanomorphSettings : SerializableObject, IImmervisionPanomorphSettings
    {
        #region Serialization

        private const string ENTRY_VERSION = "panomorphSettingsVersion";
        private const string ENTRY_CAMERA_NAME = "cameraName";
        private const string ENTRY_IS_PANOMORPH_ON = "isPanomorphOn";
        private const string ENTRY_PANOMORPH_CAMERA_POSITION = "panomorphCameraPosition";
        private const string ENTRY_PANOMORPH_CAMERA_LENS = "panomorphCameraLens";
        private const string ENTRY_PANOMORPH_VIEW_TYPE = "panomorphViewType";
        private const string ENTRY_PANOMORPH_FIT_TO_FRAME = "panomorphFitToFrame";
        private const string ENTRY_FISHEYE_CIRCLE = "fisheyeCicrcle";
        private const string ENTRY_FISHEYE_CIRCLES = "fisheyeCicrcles";


        #endregion // Serialization

        public string CameraName { get; set; }
        public bool IsPanomorphOn { get; set; }
        public PanomorphCameraPosition PanomorphCameraPosition { get; set; }
        public PanomorphLensDescription PanomorphCameraLensType { get; set; }
        public PanomorphViewType ViewType { get; set; }
        public bool FitToFrame { get; set; }
        /// <summary>
        /// Each value is the circle array for one stream quality; GetObjectData reads element 0 of
        /// every array, so no stored array may be empty.
        /// </summary>
        public IDictionary<CameraStreamQuality, FisheyeCircle[]> FisheyeCircleCalibration { get; set; }
        public string DomainName { get; set; }
        public bool ShowFullPerimeter { get; set; }
        public double CameraPictureRotation { get; set; }

        /// <summary>
        /// The one calibration of the current interface is this class's calibration of the high quality stream.
        /// </summary>
        IList<FisheyeCircle> IImmervisionPanomorphSettings.FisheyeCircleCalibration
        {
            // A missing High entry gives a fresh empty array rather than null, so callers can
            // enumerate the result directly.
            get => FisheyeCircleCalibration.TryGetValue(CameraStreamQuality.High, out var circles) ? circles : new FisheyeCircle[0];
            // The whole dictionary is replaced: calibrations for any other quality are dropped,
            // and a null or empty list leaves the dictionary empty.
            set => FisheyeCircleCalibration = highQualityCalibration(value);
        }

        public ImmervisionPanomorphSettings(string cameraName)
        {
            // Starts switched off, with the default position and view type, the Empty lens
            // description and no calibration.
            initializeSettings(cameraName, default(PanomorphCameraPosition), PanomorphLensDescription.Empty, null);
        }

        public ImmervisionPanomorphSettings(IImmervisionPanomorphSettings settings)
        {
            // A concrete source gets a new dictionary holding every quality, though the circle
            // arrays are shared with the source, not duplicated. A source seen only through the
            // interface exposes just its High list, so only that quality is kept.
            var calibration = settings is ImmervisionPanomorphSettings other
                ? new Dictionary<CameraStreamQuality, FisheyeCircle[]>(other.FisheyeCircleCalibration)
                : highQualityCalibration(settings.FisheyeCircleCalibration);
            initializeSettings(settings.CameraName, settings.PanomorphCameraPosition, settings.PanomorphCameraLensType, calibration, settings.IsPanomorphOn, settings.ViewType, settings.FitToFrame);
            DomainName = settings.DomainName;
            ShowFullPerimeter = settings.ShowFullPerimeter;
            CameraPictureRotation = settings.CameraPictureRotation;
        }

        #region ICloneable Members

        public IImmervisionPanomorphSettings Clone()
        {
            return new ImmervisionPanomorphSettings(this);
        }

        #endregion

        #region Serialization

        protected ImmervisionPanomorphSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.ExactMatch)
        {
            // The full per-quality arrays are tried first.
            IDictionary<CameraStreamQuality, FisheyeCircle[]> circles = info.TryGetValue<IDictionary<CameraStreamQuality, FisheyeCircle[]>>(ENTRY_FISHEYE_CIRCLES);

            if (circles == null)
            {
                // Without them, the single-circle form is read and each circle is wrapped in a
                // one-element array, so {High: c} becomes {High: [c]}. If both entries are
                // missing, circles stays null and initializeSettings puts an empty dictionary in
                // its place.
                circles = info.TryGetValue<IDictionary<CameraStreamQuality, FisheyeCircle>>(ENTRY_FISHEYE_CIRCLE)
                              ?.ToDictionary(pair => pair.Key, pair => new[] { pair.Value });
            }
            initializeSettings(
                info.TryGetValue<string>(ENTRY_CAMERA_NAME),
                info.TryGetValue<PanomorphCameraPosition>(ENTRY_PANOMORPH_CAMERA_POSITION),
                info.TryGetValue<PanomorphLensDescription>(ENTRY_PANOMORPH_CAMERA_LENS),
                circles,
                info.TryGetValue<bool>(ENTRY_IS_PANOMORPH_ON),
                info.TryGetValue<PanomorphViewType>(ENTRY_PANOMORPH_VIEW_TYPE),
                info.TryGetValue<bool>(ENTRY_PANOMORPH_FIT_TO_FRAME));
        }

        #endregion

        /// <summary>
        /// The optional parameters let the name-only constructor leave out on-state, view type and
        /// fit-to-frame, which then become false, the enum default and false.
        /// </summary>
        private void initializeSettings(string cameraName, PanomorphCameraPosition position, PanomorphLensDescription lensType, IDictionary<CameraStreamQuality, FisheyeCircle[]> fisheyeCircleCalibration, bool isOn = false, PanomorphViewType viewType = default, bool fitToFrame = false)
        {
            CameraName = cameraName;
            IsPanomorphOn = isOn;
            PanomorphCameraPosition = position;
            PanomorphCameraLensType = lensType;
            ViewType = viewType;
            FitToFrame = fitToFrame;
            // Null becomes an empty dictionary, so the Count, TryGetValue and ToDictionary calls
            // elsewhere never meet null.
            FisheyeCircleCalibration = fisheyeCircleCalibration ?? new Dictionary<CameraStreamQuality, FisheyeCircle[]>();
        }

        /// <summary>
        /// No circles give no entry, since every stored entry keeps at least its first circle.
        /// </summary>
        private static IDictionary<CameraStreamQuality, FisheyeCircle[]> highQualityCalibration(IList<FisheyeCircle> circles)
        {
            var calibration = new Dictionary<CameraStreamQuality, FisheyeCircle[]>();
            if (circles != null && circles.Count > 0)
            {
                // ToArray builds a new array, so later changes to the caller's list do not reach
                // the stored calibration.
                calibration[CameraStreamQuality.High] = circles.ToArray();
            }
            return calibration;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This keeps only the first circle of each quality: {High: [c1, c2]} yields {High:
            // c1}, while the full dictionary is added under its own key below.
            var circles = FisheyeCircleCalibration.ToDictionary(pair => pair.Key, pair => pair.Value[0]);

            base.GetObjectData(info, context);
            info.AddValue(ENTRY_CAMERA_NAME, CameraName);
            info.AddValue(ENTRY_IS_PANOMORPH_ON, IsPanomorphOn);
            info.AddValue(ENTRY_PANOMORPH_CAMERA_POSITION, PanomorphCameraPosition, typeof(PanomorphCameraPosition));
            info.AddValue(ENTRY_PANOMORPH_CAMERA_LENS, PanomorphCameraLensType);
            info.AddValue(ENTRY_PANOMORPH_VIEW_TYPE, ViewType);
            info.AddValue(ENTRY_PANOMORPH_FIT_TO_FRAME, FitToFrame);
            info.AddValue(ENTRY_FISHEYE_CIRCLE, circles);
            info.AddValue(ENTRY_FISHEYE_CIRCLES, FisheyeCircleCalibration);
        }

        protected override string GetVersionEntry()
        {
            return ENTRY_VERSION;
        }

        public override bool Equals(object obj)
        {
            var o = obj as ImmervisionPanomorphSettings;
            if (o == null)
            {
                return false;
            }
            // The calibration is compared by content; DomainName, ShowFullPerimeter and
            // CameraPictureRotation play no part in equality.
            return Equals(o.CameraName, CameraName) && o.IsPanomorphOn == IsPanomorphOn &&
                   Equals(o.PanomorphCameraPosition, PanomorphCameraPosition) &&
                   Equals(o.PanomorphCameraLensType, PanomorphCameraLensType) &&
                   Equals(o.ViewType, ViewType) &&
                   Equals(o.FitToFrame, FitToFrame) &&
                   FisheyeCircleCalibrationEquals(o.FisheyeCircleCalibration);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Each read builds a new instance, so a caller can change the result without affecting
        /// anyone else.
        /// </summary>
        public static IImmervisionPanomorphSettings Empty
        {
            get
            {
                return new ImmervisionPanomorphSettings(string.Empty);
            }
        }

        public bool FisheyeCircleCalibrationEquals(IDictionary<CameraStreamQuality, FisheyeCircle[]> other)
        {
            // With equal counts, finding every key of this instance in other means both hold the
            // same set of qualities.
            if (FisheyeCircleCalibration.Count != other.Count)
            {
                return false;
            }

            foreach (var keyValue in FisheyeCircleCalibration)
            {
                FisheyeCircle[] v;
                if (!other.TryGetValue(keyValue.Key, out v))
                {
                    return false;
                }
                // SequenceEqual compares circles in order, so the same circles in a different
                // order count as different.
                if (!v.SequenceEqual(keyValue.Value))
                {
                    return false;
                }
            }
            return true;
        }

        bool IImmervisionPanomorphSettings.FisheyeCircleCalibrationEquals(IList<FisheyeCircle> other)
        {
            // Only the High list is compared, in order; with no High entry the left side is empty,
            // so only an empty list matches.
            return ((IImmervisionPanomorphSettings)this).FisheyeCircleCalibration.SequenceEqual(other);
        }
    }
}
