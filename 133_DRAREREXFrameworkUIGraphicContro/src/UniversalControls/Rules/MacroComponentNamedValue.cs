/*
 * A value type that pairs a T value with a display id, display name and optional host name for
 * showing macro components, along with check state and component detail data. DisplayIdWithName
 * builds the shown label, and equality compares only the name, id and value.
 */
using System;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

using Norvivio.Bl.Domain;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public struct MacroComponentNamedValue<T> : IFriendlyNamedValueObject<T>, IEquatable<MacroComponentNamedValue<T>>
	{
		DisplayId _displayId;

		public string DisplayName { get; set; }

		public DisplayId DisplayId
		{
			// Never returns null: an unset backing field yields a DisplayId converted from an
			// empty string.
			get => (DisplayId)(_displayId?.Value ?? "");
			set => _displayId = value;
		}

		public bool Checkable { get; set; }
		public bool Checked { get; set; }

		/// <summary>
		/// Example: id 12, name Door and host srv give srv/12.Door. With no name the result is
		/// srv/12, and with an empty id it is srv/Door. Without a host the prefix and slash are
		/// dropped.
		/// </summary>
		public string DisplayIdWithName
		{
			get
			{
				if (DisplayId.IsEmpty)
					return concatWithHostNameIfNeeded(DisplayName);

				if (string.IsNullOrEmpty(DisplayName))
					return concatWithHostNameIfNeeded((string)DisplayId);

				return concatWithHostNameIfNeeded(string.Format("{0}.{1}", DisplayId, DisplayName));
			}
		}

		private string concatWithHostNameIfNeeded(string displayName)
		{          
            if (!HostName.IsNullOrEmpty())
			    return HostName + "/" + displayName;            
            return displayName;
		}

		public T Value { get; set; }

		public Norvivio.Bl.Domain.Component.DetailOneofCase DetailCase { get; set; }

		public object DetailValue { get; set; }

		public string HostName { get; set; }

		/// <summary>
		/// Checkable, Checked, HostName and the detail fields are ignored, so values that differ
		/// only there compare equal; GetHashCode hashes the same three fields to match.
		/// </summary>
		public bool Equals(MacroComponentNamedValue<T> other)
		{
			return
				string.Equals(DisplayName, other.DisplayName) &&
				Equals(DisplayId, other.DisplayId) &&
				Equals(Value, other.Value);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (obj is MacroComponentNamedValue<T>)
			{
				var other = (MacroComponentNamedValue<T>)obj;
				return Equals(other);
			}
			return false;
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(DisplayName, DisplayId, Value);
		}
	}
}
