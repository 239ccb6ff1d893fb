/*
 * Holds one detector mask or parameter set reported for a container viewport, built from a
 * MaskObject whose Type selects which mask or parameter property gets filled. Values come either
 * straight from Mask, Width and Height or from the Data dictionary by key. Every property setter
 * wraps what it receives in a new concrete object through a copy constructor. The object reports
 * the fixed bounds 0 to 1, and Clone rebuilds an instance through the private constructor, copying
 * only the non-null components.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;


namespace DRAREREX.System.Video.OpenGL.Model
{
	/// <summary>
	///     Vmda objects - mask
	/// </summary>
	public class VmdaMaskObjectInfo : IVmdaObjectInfo
	{
		private string _uniqueId;
		public VmdaMaskType MaskType { get; }

		public int NgpViewportId { get; }
		public int ObjectId { get; }
		public int? UniqueVmdaObjectId => null;
		public VmdaObjectType ObjectType => VmdaObjectType.Mask;

		/// <summary>
		/// MaskType, not ObjectType, goes into the id, so masks of different types with the same
		/// viewport and object id stay distinct, e.g. Motion_3_7 and Queue_3_7.
		/// </summary>
		public string UniqueId => _uniqueId ?? (_uniqueId = $"{MaskType}_{NgpViewportId}_{ObjectId}");

		public IColorMask ColorMask {
			get => _colorMask;
			// The setter stores a new instance built from the given interface rather than the
			// caller's object; the other setters below follow the same pattern.
			private set { _colorMask = new ColorMask(value); }
		}

		private ColorMask _colorMask;
		public IMotionDetectorMask MotionMask {
			get => _motionMask;
			private set { _motionMask = new MotionMotionDetectorMask(value); }
		}

		private MotionMotionDetectorMask _motionMask;
		public ISmokeDetectorParams SmokeParams {
			get => _smokeParams;
			private set { _smokeParams = new SmokeDetectorParams(value); }
		}

		private SmokeDetectorParams _smokeParams;
		public IQueueDetectorParams QueueParams {
			get => _queueParams;
			private set { _queueParams = new QueueDetectorParams(value); }
		}

		private QueueDetectorParams _queueParams;
		public IWaterLevelDetectorParams WaterLevelParams {
			get => _waterLevelParams;
			private set { _waterLevelParams = new WaterLevelDetectorParams(value); }
		}

		private WaterLevelDetectorParams _waterLevelParams;
		public IObjectCounterDetectorParams ObjectCounterParams {
			get => _objectCounterParams;
			private set { _objectCounterParams = new ObjectCounterDetectorParams(value); }
		}

		private ObjectCounterDetectorParams _objectCounterParams;
		public IPeopleCounterDetectorParams PeopleCounterParams
		{
			get => _peopleCounterParams;
			private set { _peopleCounterParams = new PeopleCounterDetectorParams(value); }
		}
		private PeopleCounterDetectorParams _peopleCounterParams;

		public DateTime Timestamp { get; set; }
		/// <summary>
		/// Used only by Clone; it sets the identity fields and leaves every component null for
		/// Clone to fill.
		/// </summary>
		private VmdaMaskObjectInfo(int ngpViewportId, int objectId, DateTime timestamp, VmdaMaskType maskType)
		{
			NgpViewportId = ngpViewportId;
			ObjectId = objectId;
			Timestamp = timestamp;
			MaskType = maskType;
		}

		/// <summary>
		///     Constructs instance with specified NGP Object
		/// </summary>
		/// <param name="ngpViewportId">Id of source NGP viewport</param>
		/// <param name="ngpVmdaObject">A NGP object with information</param>
		public VmdaMaskObjectInfo(int ngpViewportId, MaskObject ngpVmdaObject)
		{
			NgpViewportId = ngpViewportId;
			MaskType = ngpVmdaObject.Type;
			// Each type listed below sets exactly one component, and a type not listed leaves all
			// of them null.
			switch (MaskType)
			{
				// These three types need only the raw mask and its size.
				case VmdaMaskType.Black:
				case VmdaMaskType.Illegal:
				case VmdaMaskType.Stabilization:
					ColorMask = new ColorMask(ngpVmdaObject.Mask, ngpVmdaObject.Width, ngpVmdaObject.Height);
					break;
				case VmdaMaskType.Gray:
					// Data values are unboxed by exact type, so each entry must hold a boxed byte;
					// any other type throws InvalidCastException before Convert.ToBoolean runs.
					// Nonzero bytes become true.
					ColorMask = new ColorMask(ngpVmdaObject.Mask, ngpVmdaObject.Width, ngpVmdaObject.Height,
						Convert.ToBoolean((byte)ngpVmdaObject.Data["IsGrid"]), Convert.ToBoolean((byte)ngpVmdaObject.Data["IsCustomAlpha"]), (byte)ngpVmdaObject.Data["CustomAlpha"]);
					break;
				case VmdaMaskType.Motion:
					var motionMin = (byte)ngpVmdaObject.Data["MIN"];
					var motionCur = (byte)ngpVmdaObject.Data["CUR"];
					MotionMask = new MotionMotionDetectorMask(ngpVmdaObject.Width, ngpVmdaObject.Height, motionMin,
						motionCur, ngpVmdaObject.Mask);
					break;
				case VmdaMaskType.SmokeFire:
					// Smoke and fire carry no mask, only three byte values read from Data.
					var offset = (byte)ngpVmdaObject.Data["ThOff"];
					var onset = (byte)ngpVmdaObject.Data["ThOn"];
					var probability = (byte)ngpVmdaObject.Data["Prob"];
					SmokeParams = new SmokeDetectorParams(offset, onset, probability);
					break;
				case VmdaMaskType.Queue:
					QueueParams = new QueueDetectorParams(ngpVmdaObject.Width, ngpVmdaObject.Height, ngpVmdaObject.Mask);
					break;
				case VmdaMaskType.WaterLevel:
					var warningThresholdLevel = (double)ngpVmdaObject.Data["WarningThresholdLevel"];
					var alertThresholdLevel = (double)ngpVmdaObject.Data["AlertThresholdLevel"];
					var currentLevel = (double)ngpVmdaObject.Data["CurrentLevel"];
					// The constructor takes the alert level before the warning level, the reverse
					// of the order they are read in.
					WaterLevelParams = new WaterLevelDetectorParams(alertThresholdLevel, warningThresholdLevel, currentLevel);
					break;
				case VmdaMaskType.CounterObject:
					// The count must be stored as a boxed uint, because a boxed int would throw on
					// unboxing.
					ObjectCounterParams = new ObjectCounterDetectorParams((uint)ngpVmdaObject.Data["ObjectCount"]);
					break;
				case VmdaMaskType.CounterPeople:
					var enablePeopleIndoorCount = (byte)ngpVmdaObject.Data["enablePeopleIndoorCount"];
					var thresholdPeopleIndoor = (uint)ngpVmdaObject.Data["thresholdPeopleIndoor"];
					var peopleNumOut = (uint)ngpVmdaObject.Data["peopleNumOut"];
					var peopleNumIn = (uint)ngpVmdaObject.Data["peopleNumIn"];
					var peopleNumIndoor = (uint)ngpVmdaObject.Data["peopleNumIndoor"];
					PeopleCounterParams = new PeopleCounterDetectorParams(enablePeopleIndoorCount, thresholdPeopleIndoor, peopleNumOut, peopleNumIn, peopleNumIndoor);
					break;
			}

			// Without a source timestamp, Timestamp stays default(DateTime).
			if (ngpVmdaObject.Timestamp.HasValue)
				Timestamp = ngpVmdaObject.Timestamp.Value.ToLocalTime();
		}

		/// <summary>
		/// The mask spans the whole frame, so the bounds are the fixed unit rectangle.
		/// </summary>
		public double Left => 0;
		public double Right => 1;

		public double Top => 0;
		public double Bottom => 1;

		public Temperature ObjectTemperature => null;

		IVmdaObjectInfo IVmdaObjectInfo.Clone()
		{
			// VmdaObjectInfo is read only in our context (no any change due live process)
			var info = new VmdaMaskObjectInfo(NgpViewportId, ObjectId, Timestamp, MaskType);
			// Each component is copied here and again by its private setter, so the clone shares
			// no top-level component object with this instance.
			if (ColorMask != null)
				info.ColorMask = new ColorMask(ColorMask);
			if (MotionMask != null)
				info.MotionMask = new MotionMotionDetectorMask(MotionMask);
			if (SmokeParams != null)
				info.SmokeParams = new SmokeDetectorParams(SmokeParams);
			if (QueueParams != null)
				info.QueueParams = new QueueDetectorParams(QueueParams);
			if (WaterLevelParams != null)
				info.WaterLevelParams = new WaterLevelDetectorParams(WaterLevelParams);
			if (ObjectCounterParams != null)
				info.ObjectCounterParams = new ObjectCounterDetectorParams(ObjectCounterParams);
			if (PeopleCounterParams != null)
				info.PeopleCounterParams = new PeopleCounterDetectorParams(PeopleCounterParams);
			return info;
		}
	}
}
