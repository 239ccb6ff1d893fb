/*
 * Creates a detector of a given type through a provider's factory and waits for the provider to
 * announce it. The constructor makes a unique default display name from a new GUID, which
 * SetDisplayName can replace before Invoke. Invoke attaches a CollectionChanged handler first. It
 * then picks the unit type whose Id matches the requested type from the factory's TypeNameEnum
 * setting, stores it as DetectorType, creates the detector and waits. The added element whose
 * DisplayName equals the chosen name becomes Detector.
 */
using System;
using NUnit.Framework;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Impl;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using DeviceInfo = Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Test.Commands
{
	class CreateDetectorCommand : Command
	{
		readonly ITypedServiceProvider<IDetector2> _provider; readonly string _detectorType; IDetector2 _detector;

		/// <summary>
		/// Chooses how the name reaches the new detector. If set, a Create callback sets
		/// DisplayName on the parameters. Otherwise the factory's Name is set before a plain
		/// Create.
		/// </summary>
		readonly bool _autoNamed;

		string _displayName; uint _displayId;

		public CreateDetectorCommand(IHost host, ITypedServiceProvider<IDetector2> provider, string detectorType, bool autoNamed)
			: base(host)
		{
			_displayId = Convert.ToUInt32(DateTime.Now.Millisecond);
			_displayName = string.Format("Detector{0}", Guid.NewGuid().ToString());
			_provider = GuardBl.ArgumentNotNull(provider, "provider"); _detectorType = GuardBl.ArgumentNotNull(detectorType, "detectorType");
			_autoNamed = autoNamed;
		}
		public CreateDetectorCommand(IHost host, ITypedServiceProvider<IDetector2> provider, string detectorType)
			: this(host, provider, detectorType, false)
		{ }

		public override bool Invoke()
		{
			var factory = _provider.CreateFactoryMethod();
			// A null factory ends the command with false before any handler is attached.
			if (factory == null) return false;
			System.ComponentModel.CollectionChangeEventHandler d = (s, e) =>
			{
				// Only Add events whose element carries this command's display name count, so
				// other detectors added meanwhile are ignored.
				if (e.Action != System.ComponentModel.CollectionChangeAction.Add)	return;
				var v = (IDetector2)e.Element;
				if (v.DisplayName != _displayName) return;
				_detector = v; onCompleted();
			};
			_provider.CollectionChanged += d;
			var csettings = factory.CreateParameters;
			DeviceInfo.UnitType t = null;
			var d2 = GetValue<System.Collections.Generic.ICollection<Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.UnitTypeWrapper>>(csettings, "TypeNameEnum");
			foreach (var s in d2)
				if (s.Value.Id == _detectorType) { t = s.Value; break; }
			// Fails the test before anything is created when no unit type has an Id equal to the
			// requested type.
			Assert.IsNotNull(t, "DetectorFactoryParams.DetectorTypeEnum should contain {0} type.", _detectorType);
			SetValue(csettings, "DetectorType", t);

			if (_autoNamed)
				factory.Create(p => { p.DisplayName = _displayName; });
			else
			{
				factory.Name = _displayName;
				factory.Create();
			}
			// The result rests on _detector rather than on WaitCompletion's return value. It is
			// non-null only if the matching Add event arrived.
			WaitCompletion(); _provider.CollectionChanged -= d;
			return _detector != null;
		}

		public CreateDetectorCommand SetDisplayName(string value) { _displayName = value; return this; }
		public CreateDetectorCommand SetDisplayId(uint value) { _displayId = value; return this; }

		/// <summary>
		/// Null until an Invoke receives the matching Add event.
		/// </summary>
		public IDetector2 Detector { get { return _detector; } }
	}
}
