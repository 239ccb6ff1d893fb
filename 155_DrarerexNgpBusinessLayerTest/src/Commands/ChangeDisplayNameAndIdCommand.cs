/*
 * Sets a component's display name through its settings and waits until the component reports the
 * change. The constructor accepts only a configurable component whose settings declare
 * DisplayName, and SetValues stores the target name. Invoke counts steps: a skipped write counts
 * as one step, and each DisplayNameChanged counts as one. Completion is signalled at two steps, so
 * one notification is enough when nothing needs writing, and two are needed otherwise. The result
 * is true only if waiting succeeded and the last name observed equals the target.
 */
using System;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;
using NUnit.Framework;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace Drarerex.Ngp.BusinessLayer.Test.Commands
{
	class ChangeDisplayNameAndIdCommand : Command
	{
		readonly IFriendlyNamedComponent _component; readonly ISettings _settings;

		const string DISPLAYNAME_PROPERTY = "DisplayName";
		const string DISPLAYID_PROPERTY = "DisplayId";

		string _nameValue;

		/// <summary>
		/// Shared between Invoke and the DisplayNameChanged handler. Completion is signalled once
		/// it reaches 2.
		/// </summary>
		volatile int _stepCount;

		public ChangeDisplayNameAndIdCommand(IHost host, IFriendlyNamedComponent component)
			: base(host)
		{
			_component = GuardBl.ArgumentNotNull(component, "component");
			var cfg = component as IConfigurable;
			if (cfg == null) throw new ArgumentException("The component should implements IConfigurable interface.");
			_settings = cfg.GetSettings();
			if (_settings == null) throw new InvalidOperationException("The component settings are null.");
			if (!_settings.SettingsDescriptor.Properties.ContainsKey(DISPLAYNAME_PROPERTY)) throw new InvalidOperationException("The component settings not support property DisplayName");
		}

		public ChangeDisplayNameAndIdCommand SetValues(string name)
		{
			_nameValue = name;
			return this;
		}

		public override bool Invoke()
		{
			var id = GetValue<uint>(_settings, DISPLAYID_PROPERTY);
			var currentName = GetValue<string>(_settings, DISPLAYNAME_PROPERTY);
			// Reset before the handler is attached, so that a count left over from an earlier
			// Invoke cannot complete this one early.
			_stepCount = 0;
			EventHandler d = (sender, e) =>
			{
				currentName = ((IFriendlyNamedComponent)sender).DisplayName;
				_stepCount++;
				if (_stepCount >= 2)
					onCompleted();
			};
			_component.DisplayNameChanged += d;

			// When no write is needed (the name already matches, or no target was set), one step
			// is counted up front.
			if (currentName == _nameValue || _nameValue == null)
			{
				_stepCount++;
			}
			else
				SetValue(_settings, DISPLAYNAME_PROPERTY, _nameValue);
			if (_stepCount >= 2)
				onCompleted();
			_settings.Save(); var result = WaitCompletion();

			// Detached before returning so the handler does not outlive this call.
			_component.DisplayNameChanged -= d;
			return result && currentName == _nameValue;
		}
	}
}
