/*
 * Manages one detector engine application: its BoostDetectorConfig (_data), the child DetectorUnit
 * list and the child visual elements. A unit is built either from an access point, where the base
 * Load fills it and onLoaded takes the config, or from a driver, version, engine type and channels
 * for a new engine. Loading runs customize to resolve the engine type and its dynamic properties,
 * then data2Detectors to push _data into properties and children. Saving runs onSaving: it raises
 * BeforeSave, then under a lock copies unit state back into _data with detectors2Data. It then
 * either stops the service, when a restart-relevant setter has run, or sends live parameters
 * through applyDynamicParams. _detectorsForRemove carries the removed detectors from
 * detectors2Data to applyDynamicParams, so the two must run in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using garvito.ngp.Application;
using garvito.ngp.Common.Config;
using garvito.ru.InfraServer.FaultTolerance;
using omg.org.CORBA;
using omg.org.CosTrading;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.StructuredConfig;
using garvito.ngp.Common;
using omg.org.CosNaming;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{

	using BoostDetectorConfig = DETECTOR_CONFIGURATOR.BoostDetectorConfig<DETECTOR_CONFIGURATOR.SituationDetectorSpecialConfig>;

	/// <summary>
	/// The attribute's config type is the same BoostDetectorConfig alias that onLoaded casts
	/// incoming data to.
	/// </summary>
	[NgpApplication("SituationDetector", "APP_HOST.Detector", typeof(BoostDetectorConfig))]
	public class DetectorEngineUnit : NgpApplicationUnit, IDetectorHostUnit
	{
		/// <summary>
		/// Names of entries in the engine's private params. detectors2Data writes all three;
		/// data2Detectors reads back DisplayName and Guid.
		/// </summary>
		internal const string DISPLAY_NAME = "DisplayName";
		internal const string DISPLAY_ID = "DisplayId";
		internal const string DETECTOR_GUID = "Guid";
		public const string DETECTOR_PACK_PATH = @"detectorpack/v3.0.0.0/";

		private BoostDetectorConfig _data = new BoostDetectorConfig();
        private readonly Parser.IUnitTypeRegistry _unitTypeRegistry = ServiceManager.Instance.UnitTypeRegistry;

	    private DetectorEngineType _detectorEngineType;
        private CameraStreamEnum _cameraStream;
        /// <summary>
        /// A new GUID per instance. data2Detectors replaces it when the loaded config has a Guid
        /// private param, so the identity survives a save and reload.
        /// </summary>
        private string _guid = System.Guid.NewGuid().ToString();
        /// <summary>
        /// Used as a set with null values. Its keys are "Name.ID" strings for detectors present in
        /// the last saved data but no longer in Detectors.
        /// </summary>
        private readonly Dictionary<string, object> _detectorsForRemove = new Dictionary<string, object>();

		private bool _shouldWriteVmdaData;
		private bool _cameraStreamReadonly;
		private bool _shouldShowWriteVmdaDataProperty;
	    private bool _shouldShowCameraStreamProperty;
        /// <summary>
        /// Set by the Source, DataSupplier, Period and KeyFrameQoS setters. onSaving consumes and
        /// clears it.
        /// </summary>
        private bool _needToRestart;
		private bool _showKeyFrameQoSProperty;

        /// <summary>
        /// Serializes the copy-to-data and restart-or-apply steps of onSaving.
        /// </summary>
        private readonly object _lockThis = new object();
		public event EventHandler BeforeSave;

		public DetectorEngineUnit(string accessPoint)
			: base(accessPoint)
		{
			Load();
		}

		/// <summary>
		/// Order matters here. DriverName and engine name must be set before customize, which looks
		/// the engine type up by driver, version and name. customize must run before
		/// autoCreateVisualElements, which reads the SupportedTypes that customize assigns.
		/// </summary>
		public DetectorEngineUnit(string mediaOrigin, string accessPoint, string driverName, Version driverVersion, string typeName, string eventChannel)
			: base(accessPoint)
		{
			DriverName = GuardBl.ArgumentNotNullOrEmpty(driverName, "driverName");
			// Stored as text; DriverVersion parses it back.
			_data.special.version = GuardBl.ArgumentNotNull(driverVersion, "driverVersion").ToString();

			_data.special.engine.name = GuardBl.ArgumentNotNullOrEmpty(typeName, "typeName");
			// Channel and media origin are stored unqualified; the getters qualify them again.
			_data.common.eventChannel = NamesConverter.Unqualify(GuardBl.ArgumentNotNullOrEmpty(eventChannel, "eventChannel"));

			// Engine-specific defaults: Iit2Engine starts with period 0, and CoreDetectorEngine
			// starts with key-frame QoS.
			if (_data.special.engine.name == "Iit2Engine")
                _data.common.period = 0;

            if (_data.special.engine.name == "CoreDetectorEngine")
                _data.common.qosType = DETECTOR_CONFIGURATOR.EQoSType.QOS_POLICY_TYPE_KEYFRAMES;

			GuardBl.Verify(_data != null, "_data != null");
			_data.common.mediaOrigin = NamesConverter.Unqualify(GuardBl.ArgumentNotNullOrEmpty(mediaOrigin, "mediaOrigin"));

			customize();
			autoCreateVisualElements();
		}

		/// <summary>
		/// Does nothing while the unit is disabled. Parameters are gathered under the prefix
		/// "Engine" for the engine and "Name.ID" for each detector, for example "Motion.3". Each
		/// detector's public params are sent with its Enabled flag, but visual elements are sent
		/// only for enabled detectors. Every removed detector then gets "&lt;Name.ID&gt;/enabled"
		/// set to bool "0", and the whole list goes out in one SendToConfigurable call.
		/// </summary>
		private void applyDynamicParams()
		{
			if (!Enabled)
				return;

            var configParamData = new List<_Property>();
			ExtractParams("Engine", _data.special.Engine.public_params.Data, ref configParamData);
			ExtractParams("Engine", _data.special.Engine.visual_elements.Data, ref configParamData);
			foreach (var detectorUnitConfig in _data.special.Detectors)
			{
			    var uniqueName = string.Format("{0}.{1}", detectorUnitConfig.Name, detectorUnitConfig.ID);
                ExtractParams(uniqueName, detectorUnitConfig.public_params.Data, ref configParamData, detectorUnitConfig.Enabled);
                if(detectorUnitConfig.Enabled)
                    ExtractParams(uniqueName, detectorUnitConfig.visual_elements.Data, ref configParamData);
			}

            foreach (var deleteDetectorName in _detectorsForRemove.Keys)
                configParamData.Add(new _Property(deleteDetectorName + "/enabled", new Any(new DrarerexParam("bool", "0"))));
				
			SendToConfigurable(configParamData.ToArray());
		}

		/// <summary>
		/// The event supplier offer for the media origin always comes first, followed by the engine
		/// config's own offers built from the data supplier. All of them are converted against this
		/// unit's object name.
		/// </summary>
		protected override IEnumerable<OfferInfo> getOffers()
		{
            var offerBase = new List<ConfiguratorInterface.OfferBase>();
            offerBase.Add(new Offers.DetectorEventSupplier(string.Empty, _data.common.mediaOrigin));
			offerBase.AddRange(_data.special.MakeOffers(_data.common.dataSupplier));
			return ConfiguratorInterface.OfferBase.ConvertOffers(offerBase, _objectName);
		}

		private void customize()
		{
			if (IsDynamicPropertiesInitialized)
				return;
			
			if (string.IsNullOrEmpty(_data.special.Module))
				_data.special.Module = Path.GetFileNameWithoutExtension(_data.special.Library);

			DetectorEngineType wrapperWorkerConfigType = null;
			try {
				wrapperWorkerConfigType = _unitTypeRegistry.GetDetectorEngineType(DriverName, DriverVersion, DetectorEngineName);
			} catch (Parser.NotFoundException ex) {
				GuardBl.RegisterException(ex, "DetectorEngineUnit customize.");
			}
			_detectorEngineType = wrapperWorkerConfigType;

			((UnitCollection<IVisualElement>)VisualElements).SupportedTypes = DetectorBaseUnit.GetVisualElementFactories(_detectorEngineType);
			if (wrapperWorkerConfigType != null)
				InitializeDynamicPropertyContainer(wrapperWorkerConfigType);
		}

		/// <summary>
		/// Copies unit state into _data. The engine private params get display name, display id and
		/// guid; public params come from browsable dynamic properties; and visual element config is
		/// built from those params. The detectors array is rebuilt from the live units.
		/// </summary>
		private void detectors2Data()
		{
            var detectorsParams = new List<DETECTOR_CONFIGURATOR.DetectorParams>(DynamicPropertiesSerializeHelper.GetDetectorParams(this, BrowsableAttribute.Yes));
			_data.special.engine.private_params.Data = new[] {
				new DETECTOR_CONFIGURATOR.DetectorParams(DISPLAY_NAME, DETECTOR_CONFIGURATOR.DetectorParams.ConvertToEnum(typeof(string)), DisplayName),
				new DETECTOR_CONFIGURATOR.DetectorParams(DISPLAY_ID, DETECTOR_CONFIGURATOR.DetectorParams.ConvertToEnum(typeof(int)), DisplayId),
				new DETECTOR_CONFIGURATOR.DetectorParams(DETECTOR_GUID, DETECTOR_CONFIGURATOR.DetectorParams.ConvertToEnum(typeof(string)), Guid)
			};

			_data.special.engine.visual_elements.Data = DetectorBaseUnit.GetVisualElementConfig(this, detectorsParams).ToArray();
			_data.special.engine.public_params.Data = detectorsParams.ToArray();
			
			// The removal set starts with every detector in the previous data, and every live unit
			// is then taken out. For example, old data Motion.1 and Motion.2 with only Motion.1
			// still live leaves Motion.2. This must read the old array before it is replaced
			// below. A repeated Name.ID in the old data makes Add throw.
			_detectorsForRemove.Clear();
			foreach(var uniqueName in _data.special.detectors.Data)
				_detectorsForRemove.Add(string.Format("{0}.{1}", uniqueName.Name, uniqueName.ID), null);

			var detectorsData = new List<DETECTOR_CONFIGURATOR.DetectorUnitConfig>();
			foreach (var detectorUnit in Detectors)
			{
				var data = detectorUnit.GetConfig();
				detectorsData.Add(data);
                // Live units are keyed by DetectorTypeName and Id, while config entries use Name
                // and ID. Both must give the same string for a surviving detector to leave the
                // set.
                _detectorsForRemove.Remove(string.Format("{0}.{1}", detectorUnit.DetectorTypeName, detectorUnit.Id));
			}

			_data.special.detectors.Data = detectorsData.ToArray();
		}

		/// <summary>
		/// Reverse of detectors2Data: engine public params are matched to dynamic properties by
		/// name, visual elements are configured, and display name and guid are read from private
		/// params. A missing display name becomes empty, and a missing guid keeps the current one.
		/// </summary>
		private void data2Detectors()
		{
			if (_data.special.engine.public_params.Data != null)
			{
				PropertyDescriptorCollection propertyCollection = DynamicPropertiesTypeDescription.GetDynamicProperties(this);
				foreach (var detectorParamse in _data.special.engine.public_params.Data)
					DynamicPropertiesSerializeHelper.SetValue(this, propertyCollection[detectorParamse.Name], detectorParamse);
			}

            if (_data.special.engine.visual_elements.Data != null)
                DetectorBaseUnit.ConfigureVisualElements(this, _data.special.engine.visual_elements);

			var displayNameParam = Array.Find(_data.special.Engine.PrivateParams, p => p.Name == DISPLAY_NAME);
			DisplayName = displayNameParam != null ? displayNameParam.Value : string.Empty;

			var guidParam = Array.Find(_data.special.engine.PrivateParams, p => p.Name == DETECTOR_GUID);
            if (guidParam != null)
                _guid = guidParam.Value;

			var newCollection = new UnitCollection<DetectorUnit>();
			foreach (var detectorUnitConfig in _data.special.detectors.Data)
			{
                DetectorUnit unit = null;
                // A detector whose id is already present is reused and taken out of the current
                // collection. Whatever is left in the collection is dropped by the Clear below.
                if (Detectors.Contains(detectorUnitConfig.id.ToString()))
                {
                    unit = Detectors.Find(detectorUnitConfig.id.ToString());
                    Detectors.Remove(detectorUnitConfig.id.ToString());

                    var guidParamDetector = Array.Find(detectorUnitConfig.PrivateParams, p => p.Name == DETECTOR_GUID);
                    if (guidParamDetector != null && unit.Guid != guidParamDetector.Value) //для обратной совместимости, если айдишники совпали,то, это уже не тот юнит 
                        unit = new DetectorUnit(this, detectorUnitConfig.id, detectorUnitConfig.name);
                }
                else
                    unit = new DetectorUnit(this, detectorUnitConfig.id, detectorUnitConfig.name);
				
                unit.Configure(detectorUnitConfig);

				// Duplicate ids in the loaded config go to GuardBl.Fail, and the first unit with
				// that id is kept.
				if (newCollection.Contains(unit.Id.ToString()))
					GuardBl.Fail("{0} Detector with id {1} already exists.", GetUid(), unit.Id);
				else
                    newCollection.Add(unit.Id.ToString(),unit);

			}
			Detectors.Clear();
			Detectors = newCollection;
		}
		
		[Browsable(false)]
		public bool ShouldShowWriteVmdaDataProperty
		{
			get
			{
				return _shouldShowWriteVmdaDataProperty;
			}
			set
			{
				_shouldShowWriteVmdaDataProperty = value;
			}
		}

        [Browsable(false)]
        public bool ShouldShowCameraStreamProperty
	    {
            get { return _shouldShowCameraStreamProperty; }
            set { _shouldShowCameraStreamProperty = value; }
	    }

		[VariableBrowsable("ShouldShowWriteVmdaDataProperty")]
		[LocalizedDisplayName("DetectorEngineUnit_ShouldWriteVmdaData")]
		[LocalizedDescription("DetectorEngineUnit_ShouldWriteVmdaDataDescription")]
		[LocalizedCategory("Category_ObjectSettings")]
		[ReadOnly(false)]
		public bool ShouldWriteVmdaData
		{
			get
			{
				return _shouldWriteVmdaData;
			}
			set
			{
				if (_shouldWriteVmdaData != value)
				{
					_shouldWriteVmdaData = value;
					OnPropertyChanged("ShouldWriteVmdaData");
					IsModified = true;
				}
			}
		}

        [VariableBrowsable("ShouldShowCameraStreamProperty")]
        [VariableReadOnly("CameraStreamReadonly")]
		[LocalizedDisplayName("DetectorEngineUnit_CameraStream")]
		[LocalizedDescription("DetectorEngineUnit_CameraStreamDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public CameraStreamEnum CameraStream
        {
            get
            {
                return _cameraStream;
            }
            set
            {
                if (_cameraStream != value)
                {
                    _cameraStream = value;
                    OnPropertyChanged("CameraStream");
                    IsModified = true;
                }
            }
        }

	    [Browsable(false)]
		public bool CameraStreamReadonly
		{
            get
            {
                return _cameraStreamReadonly;
            }
            set
            {
                _cameraStreamReadonly = value;
            }
		}

		/// <summary>
		/// The getter returns the module name. The private setter also rewrites the library path,
		/// so the two stay consistent.
		/// </summary>
		[Browsable(false)]
		public string DriverName
		{
            get
            {
                GuardBl.Verify(_data != null, "_data != null");
                return _data.special.module;
            }
            private set
            {
                GuardBl.Verify(_data != null, "_data != null");
				if (_data.special.module != value)
				{
					_data.special.module = value;
                    string driverModule = Path.ChangeExtension(value, "dll");
                    _data.special.library = Path.Combine(DETECTOR_PACK_PATH, driverModule);
					OnPropertyChanged("DriverName");
				}
            }
		}

		[Browsable(false)]
		public Version DriverVersion
		{
            get
            {
                GuardBl.Verify(_data != null, "_data != null");
			    // "-" is the unset marker and maps to Version 0.0. Any other text goes to the
			    // Version constructor, which throws on malformed input.
			    return string.Equals(_data.special.version, "-") ? new Version() : new Version(_data.special.version);
			}
		}

        [Browsable(false)]
        public DetectorEngineType DetectorEngineType
        {
            get { return _detectorEngineType; }
        }

		[Browsable(false)]
		public string DetectorEngineName
		{
			get
			{
                GuardBl.Verify(_data != null, "_data != null");
				return (_data.special.engine.name);
			}
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[LocalizedDisplayName("DetectorEngineUnit_Activated")]
		[LocalizedDescription("DetectorEngineUnit_ActivatedDescription")]
		[LocalizedCategory("Category_BasicSettings")]
		public string Source
		{
			get
			{
                GuardBl.Verify(_data != null, "_data != null");
				return NamesConverter.Qualify(_data.common.source);
			}
			set
			{
                GuardBl.Verify(_data != null, "_data != null");
                // The comparison is done on the unqualified name, so assigning the qualified form
                // of the current source does not count as a change. A real change marks a restart
                // but not IsModified.
                value = NamesConverter.Unqualify(value);
				if (_data.common.source != value)
				{
					_data.common.source = value;
					OnPropertyChanged("Source");
					_needToRestart = true;
				}
			}
		}

		[Browsable(false)]
		[ReadOnly(true)]
		public string MediaOrigin
		{
			get
			{
                GuardBl.Verify(_data != null, "_data != null");
				return NamesConverter.Qualify(_data.common.mediaOrigin);
			}
		}

        [Browsable(false)]
        [ReadOnly(true)]
		public string DataSupplier
		{
			get
			{
                // This check tests the data supplier itself, not _data.
                GuardBl.Verify(_data.common.dataSupplier  != null, "_dataSupplier != null");
                return NamesConverter.Qualify(_data.common.dataSupplier);
            }
			set
			{
                GuardBl.Verify(_data.common.dataSupplier != null, "_dataSupplier != null");
                value = NamesConverter.Unqualify(value);
				if (_data.common.dataSupplier != value)
				{
					_data.common.dataSupplier = value;
					OnPropertyChanged("DataSupplier");
					_needToRestart = true;
				}
			}
		}

		/// <summary>
		/// A change both marks the unit modified and schedules a restart on the next save.
		/// </summary>
		[LocalizedDisplayName("DetectorEngineUnit_Period")]
		[LocalizedDescription("DetectorEngineUnit_PeriodDescription")]
		[ValueRange(0, 65535)]
		[DefaultValue(0)]
		public int Period
		{
			get
			{
                GuardBl.Verify(_data != null, "_data != null");
				return _data.common.period;
			}
			set
			{
                GuardBl.Verify(_data != null, "_data != null");
				if (_data.common.period != value)
				{
					_data.common.period = value;
					OnPropertyChanged("Period");
					IsModified = true;
					_needToRestart = true;
				}
			}
		}

	    [Browsable(false)]
		public bool ShowKeyFrameQoSProperty
		{
			get
			{
				return _showKeyFrameQoSProperty;
			}
			set
			{
				_showKeyFrameQoSProperty = value;
			}
		}

		[VariableBrowsable("ShowKeyFrameQoSProperty")]
		[LocalizedDisplayName("DetectorEngineUnit_KeyFrameQoS")]
		[LocalizedDescription("DetectorEngineUnit_KeyFrameQoSDescription")]
		public bool KeyFrameQoS
		{
			get
			{
                GuardBl.Verify(_data != null, "_data != null");
                // True only for key-frame QoS. Setting false writes ALLFRAMES, and any other
                // stored QoS type reads as false.
                return _data.common.qosType == DETECTOR_CONFIGURATOR.EQoSType.QOS_POLICY_TYPE_KEYFRAMES;
			}
			set
			{
                GuardBl.Verify(_data != null, "_data != null");
                var qosType = value ? DETECTOR_CONFIGURATOR.EQoSType.QOS_POLICY_TYPE_KEYFRAMES : DETECTOR_CONFIGURATOR.EQoSType.QOS_POLICY_TYPE_ALLFRAMES;
				if (_data.common.qosType != qosType)
				{
					_data.common.qosType = qosType;
					OnPropertyChanged("KeyFrameQoS");
					IsModified = true;
					_needToRestart = true;
				}
			}
		}

		[Browsable(false)]
		public IUnitCollection<DetectorUnit> Detectors
		{
			// Backed by the Children collection; the private setter replaces that collection
			// wholesale.
			get { return Children.GetUnitCollection<DetectorUnit>(); }
            private set { Children.SetUnitCollection(value); }
		}

		public override string ToString()
		{
			// Example: "Foo.v1.2/CoreDetectorEngine".
			return string.Format("{0}.v{1}/{2}", DriverName, DriverVersion, DetectorEngineName);
		}

		protected override string GetEventChannel()
		{
            GuardBl.Verify(_data != null, "_data != null");
			return NamesConverter.Qualify(_data.common.eventChannel);
		}

		protected override int getApplicationsPerLauncher()
		{
			return 32;
		}

		[LocalizedDisplayName("DetectorEngineUnit_DisplayName")]
		[LocalizedDescription("DetectorEngineUnit_DisplayNameDescription")]
		[LocalizedCategory("Category_BasicSettings")]
		public override string DisplayName
		{
			get
			{
				return base.DisplayName;
			}
			set
			{
				base.DisplayName = value;
			}
		}

		[Browsable(false)]
		public override string DisplayId
		{
			// Always empty, so detectors2Data saves an empty DisplayId private param.
			get
			{
				return string.Empty;
			}
		}

		[LocalizedDisplayName("DetectorEngineUnit_Activated")]
		[LocalizedDescription("DetectorEngineUnit_ActivatedDescription")]
		[LocalizedCategory("Category_BasicSettings")]
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		protected override NameComponent[][] getDependencies()
		{
			// Both dependencies are the source and the event channel, with the access point
			// stripped before conversion to naming components.
			return new[]{
				ObjectName.Parse(Source).ReplaceAccessPoint(string.Empty).ToCosName(),
				ObjectName.Parse(GetEventChannel()).ReplaceAccessPoint(string.Empty).ToCosName()
			};
		}

        /// <summary>
        /// BeforeSave handlers run outside the lock and before the data copy, so their changes are
        /// saved. The restart flag is cleared before StopService, and live parameters are sent only
        /// when no restart is pending. The caller receives the unit's own _data object.
        /// </summary>
        protected override void onSaving(ref BoostConfig data)
        {
			onBeforeSave();
			lock (_lockThis)
            {
                detectors2Data();
                if (_needToRestart) {
                        _needToRestart = false;
                        ServiceManager.Instance.InfraService.StopService(_objectName, false);
                }
                else applyDynamicParams();
            }
            data = _data;
        }

        protected override void onLoaded(BoostConfig data, MetaConfig metaConfig, IEnumerable<OfferInfo> offers, IEnumerable<OfferInfo> metaOffers)
        {
            // A null config is replaced by a default one, so customize and data2Detectors always
            // see data.
            _data = (BoostDetectorConfig)data ?? new BoostDetectorConfig();

            customize();
			data2Detectors();
		}

		[Browsable(false)]
		public IUnitCollection<IVisualElement> VisualElements
		{
			get
			{
				return Children.GetUnitCollection<IVisualElement>();
			}
		}

	    [Browsable(false)]
	    public string Guid
	    {
            get { return _guid; }
	    }

	    /// <summary>
	    /// Creates MinimumCount instances of each supported visual element type, each keyed by its
	    /// uid. This is called only for a newly created engine.
	    /// </summary>
	    private void autoCreateVisualElements()
		{
			foreach (var visualElementFactory in VisualElements.SupportedTypes)
				for (int i = 0; i < visualElementFactory.MinimumCount; i++)
				{
					var ve = (IVisualElement) visualElementFactory.CreateInstance();
					VisualElements.Add(ve.GetUid(), ve);
				}
		}
		
		private void onBeforeSave()
		{
			// Copying the delegate first means a handler removed between the check and the call
			// cannot cause a null invocation.
			EventHandler eh = BeforeSave;
			if (eh != null)
				eh(this, EventArgs.Empty);
		}
	}
}
