/*
 * A placeholder camera adapter that carries only a name and is created uninitialized. It shows the
 * localized no-content text as both display name and display id with name. It exposes no speakers,
 * microphones, relays, rays or telemetries, returns null for panomorph, video buffer and stream
 * settings, and uses a TempSecuredZoneProxy built around itself as its zone.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	internal class TempCameraAdapter : BaseCameraAdapter
	{
		#region Private fields

		private readonly string _name;

		#endregion

		#region Constructors

		public TempCameraAdapter(string name) : base(false)
		{
			_name = name;
			Zone = new TempSecuredZoneProxy(this);
			IsInitialized = false;
		}

		#endregion

		#region Public properties

		public override string Name
		{
			get { return _name; }
		}

		public override string DisplayName
		{
			// Same resource text that CameraNameObserver uses as its placeholder, so both show the
			// same thing before real data arrives.
			get { return StringResources.VideoFrame_NoContentUpdated; }
		}

		public override string DisplayIdWithName
		{
			get { return DisplayName; }
		}

		public override IEnumerable<ISpeaker> Speakers
		{
			get { return Enumerable.Empty<ISpeaker>(); }
		}

		public override IEnumerable<IMicrophone> Microphones
		{
			get { return Enumerable.Empty<IMicrophone>(); }
		}

		public override IEnumerable<IRelay> Relays
		{
			get { return Enumerable.Empty<IRelay>(); }
		}

		public override IEnumerable<IRay> Rays
		{
			get { return Enumerable.Empty<IRay>(); }
		}

		public override IEnumerable<ITelemetry> Telemetries
		{
			get { return Enumerable.Empty<ITelemetry>(); }
		}

		public override bool CanAccessToMomentQuest
		{
			get { return false; }
		}

		/// <summary>
		/// These settings are null rather than empty objects, so callers must check for null.
		/// </summary>
		public override IImmervisionPanomorphSettings PanomorphSettings
		{
			get { return null; }
		}

		public override IVideoBufferSettings VideoBufferSettings
		{
			get { return null; }
		}

		public override CameraStreamCollection Streams
		{
			get { return null; }
		}

		#endregion

		#region Implementation of ICameraAdapter

		public override bool IsTelemetryExist(string telemetryName)
		{
			// Always false, so the telemetry capability cache never reloads for this adapter on
			// activation changes.
			return false;
		}

		public override bool IsVideoSourceLinked
		{
			// Reports a linked video source even though Streams is null.
			get { return true; }
		}

		public override bool IsArmed
		{
			get { return false; }
		}

		public override IEnumerable<IMicrophone> GetAvailableMicrophones(MicrophoneAccess microphoneAccess)
		{
			// Returns a new empty list on every call, whatever access is requested.
			return new List<IMicrophone>();
		}

		#endregion
	}
}
