using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    /// <summary>
    /// Per-camera panomorph lens settings. The format version is kept under its own entry name, and
    /// two instances are equal only when every setting matches, including the per-quality circle
    /// calibration.
    /// </summary>
    [Serializable]
    public class ImmervisionPanomorphSettings : SerializableObject, IImmervisionPanomorphSettings
    {
        #region Constants

        // serialization format version
        private const String ENTRY_VERSION
            = "panomorphSettingsVersion";

        // the name of camera to which settings are applied 
        private const String ENTRY_CAMERA_NAME
            = "cameraName";

        // is panomorph on flag 
        private const String ENTRY_IS_PANOMORPH_ON
            = "isPanomorphOn";

        // camera panomorph type
        private const String ENTRY_PANOMORPH_CAMERA_POSITION
            = "panomorphCameraPosition";

        // panomorph lens
        private const String ENTRY_PANOMORPH_CAMERA_LENS
            = "panomorphCameraLens";

        // panomorph view
        private const String ENTRY_PANOMORPH_VIEW_TYPE
            = "panomorphViewType";

        // panomorph fit to frame
        private const String ENTRY_PANOMORPH_FIT_TO_FRAME
            = "panomorphFitToFrame";

        // fisheye circle set
        private const String ENTRY_FISHEYE_CIRCLE
            = "fisheyeCicrcle";

        // fisheye circle set
        private const String ENTRY_FISHEYE_CIRCLES
            = "fisheyeCicrcles";

        #endregion Constants
        #region Instance members

        /// <summary>
        /// Returns the name of camera to which settings are applied 
        /// </summary>
        public String CameraName { get; set; }

        /// <summary>
        /// Returns is panomorph on flag 
        /// </summary>
        public Boolean IsPanomorphOn { get; set; }

        /// <summary>
        /// Returns camera panomorph type
        /// </summary>
        public PanomorphCameraPosition PanomorphCameraPosition { get; set; }

        /// <summary>
        /// Returns panomorph lens type
        /// </summary>
        public PanomorphLensDescription PanomorphCameraLensType { get; set; }
        
        /// <summary>
        /// Returns the view type
        /// </summary>
        public PanomorphViewType ViewType { get; set; }

        /// <summary>
        /// Return the panomorph fit to frame value.
        /// </summary>
        public bool FitToFrame { get; set; }
		
        /// <summary>
        /// Returns fisheye circle calibration
        /// </summary>
        public IDictionary<CameraStreamQuality, FisheyeCircle[]> FisheyeCircleCalibration
        {
            get;
            set;
        }

        #endregion Instance members
        #region Construction

        /// <summary>
        /// Default constructor 
        /// </summary>
        /// <param name="cameraName">Name of the camera to whose setting will be applied</param>
        public ImmervisionPanomorphSettings(String cameraName)
        {
            // A new camera starts with a wall position and an empty lens. initializeSettings then
            // supplies panomorph off, the PTZ view, no fit to frame and an empty calibration
            // dictionary.
            initializeSettings(cameraName, PanomorphCameraPosition.Wall, PanomorphLensDescription.Empty, null);
        }

        /// <summary>
        /// Clone Constructor
        /// </summary>
        /// <param name="settings">Source settings</param>
        public ImmervisionPanomorphSettings(IImmervisionPanomorphSettings settings)
        {
            // The calibration dictionary is copied, so adding or removing a stream quality on the
            // clone leaves the source unchanged. The FisheyeCircle arrays themselves are the same
            // array objects in both. A null calibration on the source makes the Dictionary
            // constructor throw.
            initializeSettings(settings.CameraName, settings.PanomorphCameraPosition, settings.PanomorphCameraLensType,
                new Dictionary<CameraStreamQuality,FisheyeCircle[]>(settings.FisheyeCircleCalibration), 
                settings.IsPanomorphOn,
                settings.ViewType,
                settings.FitToFrame);
        }

        /// <summary>
        /// Returns the clone of itself
        /// </summary>
        /// <returns>clone of the itself</returns>
        public IImmervisionPanomorphSettings Clone()
        {
            // The result is independent of this instance only as far as the clone constructor
            // copies.
            return new ImmervisionPanomorphSettings(this);
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">serialization context</param>
        protected ImmervisionPanomorphSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.LESS_OR_EQUAL)
        {
            // The array form under ENTRY_FISHEYE_CIRCLES is tried first. The older single-circle
            // entry is read only when that yields null. Each old circle is wrapped in a
            // one-element array, so {High: c} becomes {High: [c]}.
            var fisheyeCircles = info.TryGetValue<IDictionary<CameraStreamQuality, FisheyeCircle[]>>(ENTRY_FISHEYE_CIRCLES) ??
                info.TryGetValue<IDictionary<CameraStreamQuality, FisheyeCircle>>(ENTRY_FISHEYE_CIRCLE)?.ToDictionary(pair => pair.Key, pair => new [] { pair.Value });
            initializeSettings(
                info.TryGetValue<String>(ENTRY_CAMERA_NAME),
                info.TryGetValue<PanomorphCameraPosition>(ENTRY_PANOMORPH_CAMERA_POSITION),
                info.TryGetValue<PanomorphLensDescription>(ENTRY_PANOMORPH_CAMERA_LENS),
                fisheyeCircles,
                info.TryGetValue<Boolean>(ENTRY_IS_PANOMORPH_ON),
                info.TryGetValue<PanomorphViewType>(ENTRY_PANOMORPH_VIEW_TYPE),
                info.TryGetValue<Boolean>(ENTRY_PANOMORPH_FIT_TO_FRAME));
        }

        /// <summary>
        /// Initializes the component settings
        /// </summary>
        /// <param name="cameraName">Name of camera</param>
        /// <param name="position">Camera panomorph position</param>
        /// <param name="lensType">Panomorph lens type</param>
        /// <param name="fisheyeCircleCalibration">Fisheye circle calibration dictionary</param>
        /// <param name="isOn">if true panomorph is on</param>
        /// <param name="viewType">Panomorph view type</param>
        /// <param name="fitToFrame">Panomorph fit to frame value</param>
        private void initializeSettings(String cameraName, PanomorphCameraPosition position, 
            PanomorphLensDescription lensType, IDictionary<CameraStreamQuality, FisheyeCircle[]> fisheyeCircleCalibration, 
            Boolean isOn  = false, PanomorphViewType viewType = PanomorphViewType.PTZ,
            bool fitToFrame = false)
        {
            CameraName = cameraName;
            IsPanomorphOn = isOn;
            PanomorphCameraPosition = position;
            PanomorphCameraLensType = lensType;
            ViewType = viewType;
            FitToFrame = fitToFrame;
			// A null calibration becomes an empty dictionary, so FisheyeCircleCalibrationEquals
			// and GetObjectData get a dictionary from this path.
			FisheyeCircleCalibration = fisheyeCircleCalibration ?? new Dictionary<CameraStreamQuality, FisheyeCircle[]>();
        }
        #endregion Construction
        #region Serialization

        /// <summary>
        /// Retrieves serialization info for the object
        /// </summary>
        /// <param name="info">info object</param>
        /// <param name="context">serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_CAMERA_NAME, CameraName);
            info.AddValue(ENTRY_IS_PANOMORPH_ON, IsPanomorphOn);
            info.AddValue(ENTRY_PANOMORPH_CAMERA_POSITION, PanomorphCameraPosition, typeof(PanomorphCameraPosition));
            info.AddValue(ENTRY_PANOMORPH_CAMERA_LENS, PanomorphCameraLensType);
            info.AddValue(ENTRY_PANOMORPH_VIEW_TYPE, ViewType);
            info.AddValue(ENTRY_PANOMORPH_FIT_TO_FRAME, FitToFrame);
            // Only the array form of the calibration is ever written. The single-circle entry is
            // only read, for older data.
            info.AddValue(ENTRY_FISHEYE_CIRCLES, FisheyeCircleCalibration);
        }

        /// <summary>
        /// Retrieves a name of serialization format version entry
        /// </summary>
        /// <returns>a name of serialization format version entry</returns>
        protected override String GetVersionEntry()
        {
            return ENTRY_VERSION;
        }

        #endregion Serialization
        #region Overrides

        /// <summary>
        /// Compares this instance to a specified object and returns an indication of their relative values.
        /// </summary>
        /// <param name="obj">An object to compare, or null.</param>
        /// <returns>true, if the values are equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Only instances of this class or a derived class can compare equal.
            var settings        = obj as ImmervisionPanomorphSettings;
            if (settings == null) return false;

            return Equals(settings.CameraName, CameraName) &&
                   settings.IsPanomorphOn == IsPanomorphOn &&
                   Equals(settings.PanomorphCameraPosition, PanomorphCameraPosition) &&
                   Equals(settings.PanomorphCameraLensType, PanomorphCameraLensType) &&
                   Equals(settings.ViewType, ViewType) &&
                   Equals(settings.FitToFrame, FitToFrame) &&
                   FisheyeCircleCalibrationEquals(settings.FisheyeCircleCalibration);
        }

        /// <summary>
        /// Returns the hash code
        /// </summary>
        /// <returns>returns the hash code</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns empty settings
        /// </summary>
        public static IImmervisionPanomorphSettings Empty
        {
            get
            {
                // Each access builds a new instance, so callers may change the result without
                // affecting anyone else.
                return new ImmervisionPanomorphSettings(String.Empty);
            }
        }

        #endregion Overrides

        /// <summary>
        /// Determines whether the specified fisheye circle calibration is equal to the current one.
        /// </summary>
        /// <param name="other">Other calibration</param>
        /// <returns>Flag</returns>
        public bool FisheyeCircleCalibrationEquals(IDictionary<CameraStreamQuality, FisheyeCircle[]> other)
        {
            // Calibrations are equal when they hold the same stream qualities and, per quality,
            // the same circles in the same order. For example, [a, b] and [b, a] differ. other
            // must not be null.
            if (FisheyeCircleCalibration.Count != other.Count) return false;
            foreach (var pair in FisheyeCircleCalibration)
            {
                FisheyeCircle[] circles;
                // Equal counts plus every key found in other means both key sets are identical.
                if (!other.TryGetValue(pair.Key, out circles) || !circles.SequenceEqual(pair.Value)) return false;
            }
            return true;
        }
    }
}
