/*
 * Sets a component's Enabled setting and waits until the component reports the matching activation
 * state. The constructor accepts only a configurable component whose settings declare Enabled, and
 * SetValue picks the target. Invoke writes the target to the component and sets Enabled to true on
 * the application's settings. It then saves those settings and waits for IsActivatedChanged.
 */
using System;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace Drarerex.Ngp.BusinessLayer.Test.Commands
{
	class SetEnabledCommand : Command
	{
		readonly IActivatedComponent _component; readonly IActivatedComponent _application;
		readonly ISettings _settings;

		bool _value;

		const string ENABLED_PROPERTY = "Enabled";

		public SetEnabledCommand(IHost host, IActivatedComponent application, IActivatedComponent component)
			: base(host)
		{
			_component = GuardBl.ArgumentNotNull(component, "component");
			_application = GuardBl.ArgumentNotNull(application, "application");
			var cfg = component as IConfigurable;
			if (cfg == null) throw new ArgumentException("The component should implements IConfigurable interface.");
			_settings = cfg.GetSettings();
			if (_settings == null) throw new InvalidOperationException("The component settings are null.");
			if (!_settings.SettingsDescriptor.Properties.ContainsKey(ENABLED_PROPERTY)) throw new InvalidOperationException("The component settings not support property Enabled");
		}

		public SetEnabledCommand SetValue(bool value)
		{ _value = value; return this; }

		public override bool Invoke()
		{
			var enabled = _component.IsActivated;
			// When IsActivated already matches, nothing is written and no handler is attached.
			if (enabled == _value) return true;
			EventHandler d = (sender, e) =>
				{ enabled = ((IActivatedComponent)sender).IsActivated; onCompleted(); };
			// The application is cast to IConfigurable here without a prior check, so it must
			// implement that interface.
			var appSettings = ((IConfigurable)_application).GetSettings();
			_component.IsActivatedChanged += d;
			SetValue(_settings, ENABLED_PROPERTY, _value);
			SetValue(appSettings, ENABLED_PROPERTY, true);
			appSettings.Save();
			WaitCompletion();
			_component.IsActivatedChanged -= d;
			return enabled == _value;
		}


	}
}
