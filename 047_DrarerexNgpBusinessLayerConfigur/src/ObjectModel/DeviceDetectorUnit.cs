/*
 * Represents one analytics detector on a video channel and derives its roles from the type
 * description. The constructor reads the type's periodical events to set flags such as tracker,
 * mask or depth mask. It splits the detectorsGroup default value into group names, and assigns an
 * order number above those of the channel's other detectors. The flags decide which settings the
 * property grid shows and which typed endpoints GetEndpoints publishes. Each endpoint address is
 * built from AccessPointIdentifierSuffix, which combines the channel id, the order number and the
 * type id, so the order number must be set before any address is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using ConfiguratorInterface;
using Newtonsoft.Json;

using UnitType = Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.UnitType;
using Offers;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	public class DeviceDetectorUnit : DetectorBaseUnit
	{
		/// <summary>
		/// Owning channel; supplies ChannelId for addresses and the sibling detectors used to pick
		/// the order number.
		/// </summary>
		private readonly VideoChannelUnit _parent;
		/// <summary>
		/// Used as the change-notification name raised by the EnableRealtimeRecognition setter.
		/// </summary>
		public const string PROPERTY_NAME_ENABLE_REALTIME_RECOGNITION = "EnableRealtimeRecognition";
		public const string DETECTORS_GROUP = "detectorsGroup";
		public const char DETECTORS_GROUP_SPLITTER = ',';

		/// <summary>
		/// Null when the type defines no detectorsGroup property; the group checks below treat null
		/// as false.
		/// </summary>
		private string[] _detectorsGroup;
		private bool _enableRealtimeRecognition;
		private CameraStreamEnum _cameraStream;
		private bool _showCameraStreamProperty;
		private bool _cameraStreamReadonly;
		private bool _isMaskDetector;
		private bool _isTrackerDetector;
		private bool _isHumanBoneDetector;
		private bool _isTemperatureMatrixDetector;
		private bool _isDepthMaskDetector;
		private bool _shouldWriteVmdaData;
		private bool _shouldWriteMaskData;

		protected ILicenseRestrictionCheckerInternal LicenseRestrictionChecker
		{
			get
			{
				return null;
			}
		}

		[Browsable(false)]
		public bool IsFaceRecognitionDetector
		{
			get
			{
				// With a null group, ?. yields null, and null == true is false, so no exception is
				// thrown.
				return _detectorsGroup?.Contains("FaceDetector") == true;
			}
		}

		[Browsable(false)]
		public bool IsLprDetector
		{
			get
			{
				return _detectorsGroup?.Contains("LprDetector") == true;
			}
		}

		[Browsable(false)]
		public bool IsNeuroObjectExtractor
		{
			get
			{
                // Always false here, so IsRealtimeRecognizeble depends only on the face and LPR
                // group checks.
                return false;
			}
		}

		[Browsable(false)]
		public bool IsRealtimeRecognizeble
		{
			get
			{
				return IsFaceRecognitionDetector || IsLprDetector || IsNeuroObjectExtractor;
			}
		}

		/// <summary>
		/// Sets the value without raising PropertyChanged, unlike the property setter.
		/// </summary>
		public void SetEnableRealtimeRecognition(bool value)
		{
			_enableRealtimeRecognition = value;
		}

		[LocalizedCategory("Category_ObjectSettings")]
		[LocalizedDisplayName("AVDetectorUnit_EnableRealtimeRecognition")]
		[LocalizedDescription("AVDetectorUnit_EnableRealtimeRecognitionDescription")]
		[VariableBrowsable("IsRealtimeRecognizeble")]
		public bool EnableRealtimeRecognition
		{
			get { return _enableRealtimeRecognition; }
			set
			{
				if (value != _enableRealtimeRecognition)
				{
					_enableRealtimeRecognition = value;
					OnPropertyChanged(PROPERTY_NAME_ENABLE_REALTIME_RECOGNITION);
				}
			}
		}

		[Browsable(false)]
		public IEnumerable<string> DetectorsGroup
		{
			get { return _detectorsGroup; }
		}
		internal DeviceDetectorUnit(VideoChannelUnit parent, UnitType unitType)
			:
				base(parent.NgpApplication, unitType, true)
		{
			_parent = GuardBl.ArgumentNotNull(parent, "parent");

			// Only events of DetectorPeriodicalEventType count, and each event sets at most one
			// flag. A type with several such events can therefore carry several flags at once.
			foreach (UnitProperty property in DetectorType.Events)
			{
				if (property.EventType == "DetectorPeriodicalEventType")
				{
					if (property.EventId == "TargetList")
					{
						_isTrackerDetector = true;
					}
					else if (property.EventId == "HumanBoneTargetList")
					{
						_isHumanBoneDetector = true;
					}
					else if (property.EventId.ToLower().Contains("mask") && property.EventId != "DepthMask")
					{
						_isMaskDetector = true;
					}
					else if(property.EventId == "TemperatureMatrix")
                    {
						_isTemperatureMatrixDetector = true;
                    }
					else if (property.EventId == "DepthMask")
					{
						_isDepthMaskDetector = true;
					}
				}
			}

			foreach (var pair in DetectorType.Properties)
			{
				// Any key containing detectorsGroup matches, and a later match overwrites an
				// earlier one. A default value of "FaceDetector,LprDetector" yields two entries
				// and makes both group checks true.
				if (pair.Key.Contains(DETECTORS_GROUP))
				{
					_detectorsGroup = ((string)pair.Value.DefaultValue).Split(DETECTORS_GROUP_SPLITTER);
				}
			}

			// The new order number is one more than the highest existing one. With siblings
			// numbered "0" and "2", the candidates are 1 and 3, giving "3". A sibling with an
			// empty number contributes 0, and no siblings give "0". A non-numeric number makes
			// Convert.ToInt32 throw.
			int maxOrderNum = 0;

			foreach (DeviceDetectorUnit detector in _parent.Detectors)
			{
				var orderNum = !(string.IsNullOrEmpty(detector.OrderNum)) ? Convert.ToInt32(detector.OrderNum) + 1 : 0;

				maxOrderNum = Math.Max(maxOrderNum, orderNum);
			}

			OrderNum = maxOrderNum.ToString();
		}

		#region Поля доступные для редактирования только в окне создания детектора.
		/// <summary>
		/// Only ShowCameraStreamProperty's setter raises no change notification;
		/// CameraStreamReadonly does.
		/// </summary>
		[Browsable(false)]
		public bool ShowCameraStreamProperty
		{
			get
			{
				return _showCameraStreamProperty;
			}
			set
			{
				_showCameraStreamProperty = value;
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
				if (value != _cameraStreamReadonly)
				{
					_cameraStreamReadonly = value;
					OnPropertyChanged("CameraStreamReadonly");
				}
			}
		}

		#endregion Поля доступные для редактирования только в окне создания детектора.

		/// <summary>
		/// Visibility and read-only state come from the two flags above.
		/// </summary>
		[LocalizedCategory("Category_ObjectSettings")]
		[LocalizedDisplayName("AVDetectorUnit_CameraStream")]
		[LocalizedDescription("AVDetectorUnit_CameraStreamDescription")]
		[VariableReadOnly("CameraStreamReadonly")]
		[VariableBrowsable("ShowCameraStreamProperty")]
		public CameraStreamEnum CameraStream
		{
			get { return _cameraStream; }
			set
			{
				if (_cameraStream != value)
				{
					_cameraStream = value;
					OnPropertyChanged("CameraStream");
				}
			}
		}

		/// <summary>
		/// Each offer helper builds "&lt;kind&gt;:" plus the identifier suffix, a matching
		/// application/&lt;kind&gt; content type, and this unit's UID.
		/// </summary>
		private OfferBase getMaskOffer(string dataSupplier)
		{
			string accessPointAddress = String.Format("mask:{0}", AccessPointIdentifierSuffix);
			return new ApplicationDataSource(accessPointAddress, dataSupplier, "application/mask", GetUid());
		}

		private OfferBase getVmdaOffer(string dataSupplier)
		{
			string accessPointAddress = String.Format("vmda:{0}", AccessPointIdentifierSuffix);
			return new ApplicationDataSource(accessPointAddress, dataSupplier, "application/vmda", GetUid());
		}

		private OfferBase getHumanBoneOffer(string dataSupplier)
		{
			string accessPointAddress = String.Format("humanBone:{0}", AccessPointIdentifierSuffix);
			return new ApplicationDataSource(accessPointAddress, dataSupplier, "application/humanBone", GetUid());
		}

		private OfferBase getTemperatureMatrixOffer(string dataSupplier)
		{
			string accessPointAddress = String.Format("temperatureMatrix:{0}", AccessPointIdentifierSuffix);
			return new ApplicationDataSource(accessPointAddress, dataSupplier, "application/temperatureMatrix", GetUid());
		}

		private OfferBase getDepthMaskOffer(string dataSupplier)
		{
			string accessPointAddress = String.Format("depthMask:{0}", AccessPointIdentifierSuffix);
			return new ApplicationDataSource(accessPointAddress, dataSupplier, "application/depthMask", GetUid());
		}

		[Browsable(false)]
		public string AccessPointIdentifierSuffix
		{
			get
			{
				// Channel 3, order "1" and type id "X" give "analytics:3:1:X". Changing OrderNum
				// changes every address derived from it.
				return String.Format("analytics:{0}:{1}:{2}", VideoChannelId, OrderNum, BaseUnitType.Id);
			}
		}

		[Browsable(false)]
		public int VideoChannelId
		{
			get
			{
				return _parent.ChannelId;
			}
		}

		public override string GetUid()
		{
			// Combines a supplier built from the suffix with an empty second argument and the
			// application's UID.
			return OfferBase.ConstructAccessPoint(new DetectorEventSupplier(AccessPointIdentifierSuffix, String.Empty), NgpApplication.GetUid());
		}

		[Browsable(false)]
		public bool IsMaskDetector
		{
			get
			{
				return _isMaskDetector;
			}
		}

		[Browsable(false)]
		public bool IsTrackerDetector
		{
			get
			{
				return _isTrackerDetector;
			}
		}

		[Browsable(false)]
		public bool IsHumanBoneDetector
		{
			get
			{
				return _isHumanBoneDetector;
			}
		}

		[Browsable(false)]
		public bool IsTemperatureMatrixDetector
		{
			get
			{
				return _isTemperatureMatrixDetector;
			}
		}

		[Browsable(false)]
		public bool IsDepthMaskDetector
		{
			get
			{
				return _isDepthMaskDetector;
			}
		}

		/// <summary>
		/// Offered only when the type reports TargetList events.
		/// </summary>
		[LocalizedCategory("Category_ObjectSettings")]
		[LocalizedDisplayName("DetectorEngineUnit_ShouldWriteVmdaData")]
		[LocalizedDescription("DetectorEngineUnit_ShouldWriteVmdaDataDescription")]
		[ReadOnly(false)]
		[VariableBrowsable("IsTrackerDetector")]
		public bool ShouldWriteVmdaData
		{
			get { return _shouldWriteVmdaData;  }
			set
			{
				if (_shouldWriteVmdaData != value)
				{
					_shouldWriteVmdaData = value;				
					OnPropertyChanged("ShouldWriteVmdaData");
				}
			}
		}

		/// <summary>
		/// Offered only when the constructor set the mask flag.
		/// </summary>
		[LocalizedCategory("Category_ObjectSettings")]
		[LocalizedDisplayName("DetectorEngineUnit_ShouldWriteMaskData")]
		[LocalizedDescription("DetectorEngineUnit_ShouldWriteMaskDataDescription")]
		[ReadOnly(false)]
		[VariableBrowsable("IsMaskDetector")]
		public bool ShouldWriteMaskData
		{
			get { return _shouldWriteMaskData;  }
			set
			{
				if (_shouldWriteMaskData != value)
				{
					_shouldWriteMaskData = value;
					OnPropertyChanged("ShouldWriteMaskData");
				}
			}
		}

		public TypedEndpoint[] GetEndpoints()
		{
			// Adds one endpoint per set flag, in a fixed order: vmda, human bone, mask,
			// temperature matrix, depth mask. A detector with no flags gets an empty array.
			var endpoints = new List<TypedEndpoint>();

			if (_isTrackerDetector)
			{
				var offer = getVmdaOffer(String.Empty);
				endpoints.Add(new TypedEndpoint(garvito.ngp.Common.AppDataType.Vmda, OfferBase.ConstructAccessPoint(offer, NgpApplication.GetUid())));
			}
			if (_isHumanBoneDetector)
			{
				var offer = getHumanBoneOffer(String.Empty);
				endpoints.Add(new TypedEndpoint(garvito.ngp.Common.AppDataType.HumanBone, OfferBase.ConstructAccessPoint(offer, NgpApplication.GetUid())));
			}
			if (IsMaskDetector)
			{
				var offer = getMaskOffer(String.Empty);
				endpoints.Add(new TypedEndpoint(garvito.ngp.Common.AppDataType.Mask, OfferBase.ConstructAccessPoint(offer, NgpApplication.GetUid())));
			}
			if (IsTemperatureMatrixDetector)
			{
				var offer = getTemperatureMatrixOffer(String.Empty);
				endpoints.Add(new TypedEndpoint(garvito.ngp.Common.AppDataType.TemperatureMatrix, OfferBase.ConstructAccessPoint(offer, NgpApplication.GetUid())));
			}
			if (IsDepthMaskDetector)
			{
				var offer = getDepthMaskOffer(String.Empty);
				endpoints.Add(new TypedEndpoint(garvito.ngp.Common.AppDataType.DepthMask, OfferBase.ConstructAccessPoint(offer, NgpApplication.GetUid())));
			}
			return endpoints.ToArray();
		}
	}
}
