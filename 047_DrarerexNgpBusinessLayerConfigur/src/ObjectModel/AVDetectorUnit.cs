/*
 * Configures a detector application unit. It works out which license features the detector needs
 * from its type and name, exposes camera-stream and realtime-recognition settings whose changes
 * pass through license checks, and builds the launcher ID the server side runs under. Both
 * constructors subscribe basePropertyChanged to the unit's own PropertyChanged event, and dispose
 * removes that subscription. That handler flags a restart for some property changes and keeps
 * Source and DataSupplier mirrored. LoadFinished runs once configuration is loaded: it trims the
 * stored launcher ID and derives the realtime flag from the recognizer unit's camera lists.
 * Customize adds the decoder-mode and camera-transform properties to the detector type.
 */
using System;
using System.Collections.Generic;
using garvito.ru.InfraServer;
using garvito.ngp.Common.Config;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using ConfiguratorInterface;
using garvito.ru.InfraServer._New;
using SLicensedFeature = garvito.ru.InfraServer.SLicensedFeature;
using omg.org.CosTrading;
using garvito.ngp.Component;
using System.Linq;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    /// The attribute pairs the version strings "5", "14" and "15" with configuration types; "5" and
    /// "14" share the same type, while "15" uses the latest one.
    /// </summary>
    [NgpApplication("AVDetector", "APP_HOST.AVDetector", "5", typeof(Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorServiceConfiguration_v14)
        , "14", typeof(Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorServiceConfiguration_v14)
        , "15", typeof(Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorServiceConfigurationLatest))]
    public sealed class AVDetectorUnit : Detector2BaseUnit
    {
        /// <summary>
        /// Matched as a suffix in basePropertyChanged, so any property path ending in /FrameScale
        /// marks the unit as needing a restart.
        /// </summary>
        public const string PROPERTY_NAME_FRAME_SCALE = "/FrameScale";
        /// <summary>
        /// Also matched as a case-sensitive suffix, so it does not match DecoderMode, which is why
        /// that property has its own constant in the restart check.
        /// </summary>
        public const string PROPERTY_NAME_MODE = "mode";
        public const string PROPERTY_NAME_DECODER_MODE = "DecoderMode";
        public const string PROPERTY_NAME_USE_CAMERA_TRANSFORM = "UseCameraTransform";
        public const string PROPERTY_NAME_CAMERA_STREAM_READONLY = "CameraStreamReadonly";
        public const string PROPERTY_NAME_CAMERA_STREAM = "CameraStream";
        public const string PROPERTY_NAME_ENABLE_REALTIME_RECOGNITION = "EnableRealtimeRecognition";
        public const string PROPERTY_NAME_ENABLE_EXTERNAL_REALTIME_RECOGNITION = "EnableExternalRealtimeRecognition";

        private CameraStreamEnum _cameraStream;
        private bool _cameraStreamReadonly;
        /// <summary>
        /// Starts as true; only the constructors and ShowCameraStreamProperty change it, and
        /// CameraStream's VariableBrowsable attribute names the property that reads it.
        /// </summary>
        private bool _showCameraStreamProperty = true;
        /// <summary>
        /// When non-empty, replaces the type's default launcher in GetLauncherID; the second
        /// constructor sets it for separate processes and LoadFinished overwrites it with the
        /// loaded ID.
        /// </summary>
        private string _customLauncherId = null;
        /// <summary>
        /// May be null, in which case LoadFinished leaves EnableRealtimeRecognition as it was.
        /// </summary>
        private RealtimeRecognizerUnit _rrUnit;
        /// <summary>
        /// Looked up in the recognizer unit's FaceCameras and LPRCameras lists during LoadFinished.
        /// </summary>
        private string _cameraName;

        /// <summary>
        /// Checks run in a fixed order: face recognition, then LPR, then neuro object extractor. A
        /// type ID matching several kinds gets only the first kind's features, and any other
        /// detector falls back to the base features.
        /// </summary>
        protected override SLicensedFeature[] getLicensedFeatures()
        {            
            if (IsFaceRecognitionDetector)
                return new SLicensedFeature[] { new SLicensedFeature("FaceTracker", 1) };
            if (IsLprDetector)
            {
                List<SLicensedFeature> licensedFeatures = new List<SLicensedFeature>()
                { 
                    new SLicensedFeature("LPRDetector", 1) 
                };
                // An underscore in the detector name selects a variant feature from the text after
                // the first underscore. For example, a name X_Abc yields LPRDetector_abc; without
                // an underscore, LPRDetector_vit is added instead.
                if (DetectorName.ToLower().Contains('_'.ToString()))
                {
                    var deteductorNameParts = DetectorName.Split('_');
                    licensedFeatures.Add(new SLicensedFeature(string.Format("LPRDetector_{0}", deteductorNameParts[1].ToLower()), 1));
                }
                else
                    licensedFeatures.Add(new SLicensedFeature("LPRDetector_vit", 1));

                return licensedFeatures.ToArray();
            }
            if (IsNeuroObjectExtractor)
                return new SLicensedFeature[] { new SLicensedFeature("NeuroObjectExtractor", 1) };

            return base.getLicensedFeatures();
        }

        /// <summary>
        /// The constructor writes these backing fields directly, so their initial values bypass the
        /// license checks in the setters.
        /// </summary>
        private bool _enableRealtimeRecognition;
        private bool _enableExternalRealtimeRecognition;

        #region Constructors
        /// <summary>
        /// Takes the camera stream and both realtime flags as given, with no license check; rrUnit
        /// and cameraName are only kept for LoadFinished.
        /// </summary>
        public AVDetectorUnit(GuiClient.AdminClientHelper adminHelper, string accessPoint, CameraStreamEnum cameraStream, bool cameraStreamReadOnly
			, bool cameraStreamVisible, ILicenseRestrictionCheckerInternal licenseRestrictionChecker, TradingHelper trading, bool shouldVmdaWrite
            , bool enableRealtimeRecognition, bool enableRealtimeRecognitionFaceExternal, bool shouldMaskWrite, RealtimeRecognizerUnit rrUnit
            , string cameraName)
            : base(adminHelper, accessPoint, licenseRestrictionChecker, trading, shouldVmdaWrite, shouldMaskWrite)
        {
            _enableRealtimeRecognition = enableRealtimeRecognition;
            _enableExternalRealtimeRecognition = enableRealtimeRecognitionFaceExternal;
            _cameraStream = cameraStream;
            _cameraStreamReadonly = cameraStreamReadOnly;
            _showCameraStreamProperty = cameraStreamVisible;            
            _rrUnit = rrUnit;
            _cameraName = cameraName;
            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(basePropertyChanged);
		}

		/// <summary>
		/// This constructor takes no camera stream. It picks LowResStream only when the stream is
		/// editable and the input type is UseLocalEvents, and otherwise leaves the enum's default
		/// value. The realtime flags stay false and no recognizer unit is kept, so LoadFinished
		/// will not change EnableRealtimeRecognition.
		/// </summary>
		public AVDetectorUnit(string mediaOrigin, string mediaSource, string accessPoint, string driverName, Version driverVersion, string typeName, string eventChannel
			, GuiClient.AdminClientHelper adminHelper, bool cameraStreamReadOnly, bool cameraStreamVisible, bool separateProcess, ILicenseRestrictionCheckerInternal licenseRestrictionChecker, TradingHelper trading)
			: base(mediaOrigin, mediaSource, accessPoint, driverName, driverVersion, typeName, eventChannel, adminHelper, licenseRestrictionChecker, trading, "")
		{
			if( ! cameraStreamReadOnly && DetectorType.Input == DetectorType.InputType.UseLocalEvents )
			{
				_cameraStream = CameraStreamEnum.LowResStream;
			}
			_cameraStreamReadonly = cameraStreamReadOnly;
			_showCameraStreamProperty = cameraStreamVisible;

			// The ~BiIncompat suffix stays in the ID returned by GetLauncherID until LoadFinished
			// cuts everything from the first '~'.
			if( separateProcess )
			{
				//создаём свой лаунчер только для данного детектора, дабы его можно было запускать в отдельном процессе
				_customLauncherId = "APP_HOST." + DetectorName + "~BiIncompat";
			}

            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(basePropertyChanged);
        }
        #endregion

        private void basePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.EndsWith(PROPERTY_NAME_FRAME_SCALE) == true || e.PropertyName.EndsWith(PROPERTY_NAME_MODE) == true ||
                e.PropertyName.EndsWith(PROPERTY_NAME_DECODER_MODE) == true || e.PropertyName.EndsWith(PROPERTY_NAME_USE_CAMERA_TRANSFORM) == true)
                IsRestartRequired = true;

            // Keeps Source and DataSupplier equal by copying whichever one changed into the other.
            if (e.PropertyName == PROPERTY_NAME_SOURCE)
                DataSupplier = Source;
            else if (e.PropertyName == PROPERTY_NAME_DATA_SUPPLIER)
                Source = DataSupplier;
        }

        #region Properties
        [System.ComponentModel.Browsable(false)]
		public bool ShowCameraStreamProperty
		{
			get { return _showCameraStreamProperty; }
			set { _showCameraStreamProperty = value; }
		}

		/// <summary>
		/// Named by CameraStream's VariableReadOnly attribute; its setter raises a change only when
		/// the value really differs.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool CameraStreamReadonly
		{
			get { return _cameraStreamReadonly; }
			set
			{
				if (value != _cameraStreamReadonly)
				{
					_cameraStreamReadonly = value;
					this.OnPropertyChanged(PROPERTY_NAME_CAMERA_STREAM_READONLY);
				}
			}
		}

		[LocalizedCategory("Category_ObjectSettings")]
		[LocalizedDisplayName("AVDetectorUnit_CameraStream")]
		[LocalizedDescription("AVDetectorUnit_CameraStreamDescription")]
		[VariableReadOnly("CameraStreamReadonly")]
		[VariableBrowsable("ShowCameraStreamProperty")]
		public CameraStreamEnum CameraStream
		{
			get { return _cameraStream; }
			// Setting the current value again is silent; only a real change raises
			// PropertyChanged.
			set
			{
				if (_cameraStream != value)
				{
					_cameraStream = value;
					this.OnPropertyChanged(PROPERTY_NAME_CAMERA_STREAM);
				}
			}
		}

		/// <summary>
		/// Uses a case-insensitive substring match of the type ID against either face detector
		/// constant, so any ID containing those names qualifies; it is false when DetectorType is
		/// null.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool IsFaceRecognitionDetector
		{
			get
			{
				return DetectorType != null && (DetectorType.Id.ToLower().Contains(DETECTOR_NAME_FACE_DETECTOR.ToLower()) 
                    || DetectorType.Id.ToLower().Contains(DETECTOR_NAME_FACE_DETECTOR_VISION_LABS.ToLower()));
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool IsLprDetector
		{
			get
			{
				return DetectorType != null && DetectorType.Id.ToLower().Contains("LprDetector".ToLower());
			}
		}

        [System.ComponentModel.Browsable(false)]
        public bool IsNeuroObjectExtractor
        {
            get
            {
                return DetectorType != null && DetectorType.Id.ToLower().Contains("NeuroObjectExtractor".ToLower());
            }
        }

        /// <summary>
        /// Named by EnableRealtimeRecognition's VariableBrowsable attribute; true for any of the
        /// three recognizer-capable detector kinds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsRealtimeRecognizeble
        {
            get
            {
                return IsFaceRecognitionDetector || IsLprDetector || IsNeuroObjectExtractor;
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("AVDetectorUnit_EnableRealtimeRecognition")]
        [LocalizedDescription("AVDetectorUnit_EnableRealtimeRecognitionDescription")]
        [VariableBrowsable("IsRealtimeRecognizeble")]
        public bool EnableRealtimeRecognition
        {
            get
            {
                return _enableRealtimeRecognition;
            }
            set
            {
                // A change first asks the license checker to take (+1) or give back (-1) one unit
                // of the matching realtime feature. The new value is stored and announced only
                // when the check returns true; otherwise the setter silently keeps the old value.
                if (value != _enableRealtimeRecognition)
                {
                    bool isRestrictionChecked = false;

                    // Falls through to NeuroObjectRealtime for anything that is neither face nor
                    // LPR, including detectors for which IsRealtimeRecognizeble is false.
                    var realtimeRecognizerName = IsFaceRecognitionDetector ? "FaceRealtime"
                        : (IsLprDetector ? "LPRRealtime" 
                        : "NeuroObjectRealtime");

                    if (value)
                        isRestrictionChecked = LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(GetUid(), realtimeRecognizerName, 1);
                    else
                        isRestrictionChecked = LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(GetUid(), realtimeRecognizerName, -1);
                    if (isRestrictionChecked)
                    {
                        _enableRealtimeRecognition = value;
                        OnPropertyChanged(PROPERTY_NAME_ENABLE_REALTIME_RECOGNITION);
                    }
                }
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("AVDetectorUnit_EnableRealtimeRecognitionExternal")]
        [LocalizedDescription("AVDetectorUnit_EnableRealtimeRecognitionExternalDescription")]
        [VariableBrowsable("IsRealtimeRecognizebleExternal")]
        public bool EnableExternalRealtimeRecognition
        {
            get
            {
                return _enableExternalRealtimeRecognition;
            }
            set
            {
                // Adjusts FaceRealtimeExternal by the same delta twice, once without and once with
                // the facecubeplus argument; the flag is stored when the last check returns true.
                if (value != _enableExternalRealtimeRecognition)
                {
                    bool isRestrictionChecked = false;

                    if (value)
                    {
                        isRestrictionChecked = LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(GetUid(), "FaceRealtimeExternal", 1);
                        isRestrictionChecked = LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(GetUid(), "FaceRealtimeExternal", 1, "facecubeplus");
                    }
                    else
                    {
                        isRestrictionChecked = LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(GetUid(), "FaceRealtimeExternal", -1);
                        isRestrictionChecked = LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(GetUid(), "FaceRealtimeExternal", -1, "facecubeplus");
                    }
                    if (isRestrictionChecked)
                    {
                        _enableExternalRealtimeRecognition = value;
                        OnPropertyChanged(PROPERTY_NAME_ENABLE_EXTERNAL_REALTIME_RECOGNITION);
                    }
                }
            }
        }

        /// <summary>
        /// Only face recognition detectors qualify, and only if at least one
        /// RealtimeRecognizerExternal offer exists that either has no external recognizer name or
        /// names FaceCubePlus_v1.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsRealtimeRecognizebleExternal
        {
            get
            {
                bool result = IsFaceRecognitionDetector;

                if (result)
                {
                    Offer[] recognizerExternalOffers = TradingHelper.GetApplicationOffersByPredicate(ThOfferType.Make("RealtimeRecognizerExternal"),
                        delegate(Offer offer)
                        {
                            // An offer without a recognizer name property counts as a match.
                            if (!Trading.ContainsProperty(offer, OffersPropertyNames.PropertyName.EXTERNAL_RECOGNIZER_NAME))
                                return true;
                            string faceCubePlusExternalName = NGPConfiguration.RecognizerExternalType.FaceCubePlus_v1.ToString();
                            return faceCubePlusExternalName == Trading.GetPropertyValueAs<string>(offer, OffersPropertyNames.PropertyName.EXTERNAL_RECOGNIZER_NAME, false);
                        });

                    result = recognizerExternalOffers.Length != 0;
                }

                return result;
            }
        }

        /// <summary>
        /// Raises a CameraStream change without altering the value, so subscribers re-read anything
        /// they derive from it.
        /// </summary>
        public void NotifySubscribersAboutPossibleChangeOfCameraStreamAccessPoint()
        {
            OnPropertyChanged(PROPERTY_NAME_CAMERA_STREAM);
        }
        #endregion

        internal override void LoadFinished(BoostConfig data, garvito.ru.InfraServer._New.SMetaConfig metaConfig, IEnumerable<garvito.ru.InfraServer._New.SOffer> metaOffers)
        {
            // Keeps only the part of the loaded launcher ID before the first '~'. For example,
            // APP_HOST.AVDetector~2/8 becomes APP_HOST.AVDetector, and GetLauncherID then appends
            // the current weights again.
            _customLauncherId = metaConfig.LauncherId.Split('~')[0];
            // Goes through the EnableRealtimeRecognition setter, so the license check applies and
            // the flag stays unchanged if it fails; this happens before base.LoadFinished.
            if (_rrUnit != null)
                EnableRealtimeRecognition = _rrUnit.FaceCameras.Contains(_cameraName) || _rrUnit.LPRCameras.Contains(_cameraName);

            base.LoadFinished(data, metaConfig, metaOffers);
        }

        protected override void dispose(bool disposing)
        {
            // Removing a freshly created delegate works because delegates compare by target and
            // method, so this detaches the handler the constructor added.
            PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(basePropertyChanged);
            base.dispose(disposing);
        }

        /// <summary>
        /// Возвращает ID серверной части NGP-приложения, соответствующей данному классу C#-представления.
        /// </summary>
        /// <returns>Строковый ID.</returns>
        public override string GetLauncherID()
        {
            string ngpLauncher = NgpApplicationUnit.GetNgpLauncher(GetType());
            if (string.IsNullOrEmpty(_customLauncherId) == false)
                ngpLauncher = _customLauncherId;

            // With zero application weight, the bare launcher ID is returned. Otherwise both
            // weights are appended; for example, weights 2 and 8 give APP_HOST.AVDetector~2/8.
            int appWeights, computerWeights;
            getApplicationWeightPerLauncher(out appWeights, out computerWeights);

            if (appWeights == 0)
                return string.Format("{0}", ngpLauncher);

            return string.Format("{0}~{1}/{2}", ngpLauncher, appWeights, computerWeights);
        }


        protected override void Customize(DetectorType unitType)
        {
            base.Customize(unitType);
            // Adds a string DecoderMode choice of Auto, CPU, GPU and HuaweiNPU, and calls Commite
            // before attaching it to the type.
            EnumeratedUnitProperty eup = new EnumeratedUnitProperty(PROPERTY_NAME_DECODER_MODE, typeof(string));
            eup.AddPropertyValue(new PropertyValue("Auto"));
            eup.AddPropertyValue(new PropertyValue("CPU", null, true));
            eup.AddPropertyValue(new PropertyValue("GPU"));
            eup.AddPropertyValue(new PropertyValue("HuaweiNPU"));
            eup.Commite();
            unitType.AddProperty(eup);

            // Uses an exact, case-sensitive name comparison, unlike IsFaceRecognitionDetector's
            // substring match, so only the detector with exactly that name gets
            // UseCameraTransform.
            if (this.DetectorName == DETECTOR_NAME_FACE_DETECTOR)
            {
                unitType.AddProperty(new UnitProperty(PROPERTY_NAME_USE_CAMERA_TRANSFORM, typeof(bool), null, false));
            }
        }

        /// <summary>
        /// Registers the display name and description texts for the two properties Customize adds,
        /// keyed by their property names.
        /// </summary>
        public static void AddClientLocalizationData(Parser.DynamicLocalization.DynamicLocalizationManager manager)
        {
            manager.AddClientLocalizationData(PROPERTY_NAME_DECODER_MODE, LocalizedResources.Detector_DecoderMode, LocalizedResources.Detector_DecoderModeDescription);
            manager.AddClientLocalizationData(PROPERTY_NAME_USE_CAMERA_TRANSFORM, LocalizedResources.Detector_UseCameraTransform, LocalizedResources.Detector_UseCameraTransformDescription);
        }
    }
}
