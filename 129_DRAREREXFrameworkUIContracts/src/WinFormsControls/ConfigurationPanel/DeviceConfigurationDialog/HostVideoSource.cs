/*
 * Adapts a video source unit into a friendly-named object. It sorts through
 * FriendlyNamedObjectComparer, and its text form is the unit's id with name.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
	public class HostVideoSource : IComparable<HostVideoSource>, IFriendlyNamedObject
	{
		readonly FriendlyNamedObjectComparer _comparer = new FriendlyNamedObjectComparer();

		public HostVideoSource(IVideoSourceUnitTypeDescriptor unit)
		{
			Unit = unit;
		}

		public IVideoSourceUnitTypeDescriptor Unit { get; private set; }
		public string DisplayIdWithName => Unit.DisplayIdWithName;
		/// <summary>
		/// The setters here and on DisplayName are empty, so assignments through
		/// IFriendlyNamedObject are ignored and the values always come from Unit.
		/// </summary>
		public DisplayId DisplayId { get => Unit.DisplayId; set { } }
		public string DisplayName { get => Unit.DisplayName; set { } }

		
		public int CompareTo(HostVideoSource other)
		{
			return _comparer.Compare(this, other);
		}

		public override string ToString()
		{
			return DisplayIdWithName;
		}
	}
}
