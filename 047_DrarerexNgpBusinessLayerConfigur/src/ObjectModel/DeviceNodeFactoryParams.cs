/*
 * Collects the device node types that may be created under a parent unit of a device. It looks up
 * the device type by driver, version and model, and narrows it to the children of the parent's
 * node type when the parent has a type name. A type is offered only while fewer than its MaxCount
 * instances already exist. The first type offered becomes the default DeviceNodeType, whose setter
 * also fills DisplayName with localized text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	public class DeviceNodeFactoryParams : INotifyPropertyChanged
	{
		#region [.ctor]
		
		public DeviceNodeFactoryParams(IConfigurationServiceProvider servProvider, DeviceUnit deviceUnit, BaseUnit parentUnit, List<string> typesOfAlreadyCreated)
		{
			// new Version throws if DriverVersion is not a valid version string. A null device
			// type leaves the list empty and DeviceNodeType null.
			var deviceType = servProvider.UnitTypeRegistry.GetDeviceType(deviceUnit.DriverName, new Version(deviceUnit.DriverVersion), deviceUnit.Model);

			if (deviceType != null)
			{
				IEnumerable<DeviceNodeType> nodes;
				// A parent without a type name gets the top-level nodes.
				if (!string.IsNullOrWhiteSpace(parentUnit.GetTypeName()))
				{
					nodes = findDeviceNodes(deviceType.DeviceNodes, parentUnit.GetTypeName());
				}
				else
				{
					nodes = deviceType.DeviceNodes;
				}

				if (nodes != null)
				{
					foreach (DeviceNodeType item in nodes)
					{
						// With MaxCount 2 and the id listed twice, the count is 2 and 2 < 2 is
						// false, so the type is skipped.
						if (typesOfAlreadyCreated.FindAll(createdTypeId => createdTypeId == item.Id).Count < item.MaxCount)
						{
							if (_types.Count == 0)
							{
								DeviceNodeType = item;
							}
							_types.Add(new UnitTypeWrapper(item));
						}
					}
				}
			}
		}

		#endregion [.ctor]

		#region [Utility methods]

		/// <summary>
		/// Depth-first search returning the children of the first node whose Id matches. A match
		/// with no children returns an empty result from recursion, so the search moves on to later
		/// siblings. Nothing found yields an empty sequence, never null.
		/// </summary>
		private IEnumerable<DeviceNodeType> findDeviceNodes(IEnumerable<DeviceNodeType> nodes, string name)
		{
			foreach (DeviceNodeType item in nodes)
			{
				if (item.Id == name)
				{
					return item.Children;
				}
				IEnumerable<DeviceNodeType> result = findDeviceNodes(item.Children, name);

				if (result.Any())
				{
					return result;
				}
			}
			return Enumerable.Empty<DeviceNodeType>();
		}

		#endregion [Utility methods]

		private List<UnitTypeWrapper> _types = new List<UnitTypeWrapper>();
		private string _displayName = String.Empty;
		private DeviceNodeType _unitType;
		private string _displayId;

		[LocalizedCategory("Category_NewDeviceNode")]
		[LocalizedDisplayName("DeviceNodeUnit_DisplayName")]
		[LocalizedDescription("DeviceNodeUnit_DisplayNameDescription")]
		public string DisplayName
		{
			get
			{
				return _displayName;
			}
			set
			{
				if (_displayName != value)
				{
					_displayName = value;
					onPropertyChanged("DisplayName");
				}
			}
		}

		[Browsable(false)]
		public string DisplayId
		{
			get
			{
				return _displayId;
			}
			set
			{
				if (_displayId != value)
				{
					_displayId = value;
					onPropertyChanged("DisplayId");
				}
			}
		}

		[LocalizedCategory("Category_NewDeviceNode")]
		[VariableValueEnum("TypeNameEnum")]
		[LocalizedDisplayName("DeviceNodeUnit_TypeDisplayName")]
		[LocalizedDescription("DeviceNodeUnit_TypeDisplayNameDescription")]
		public DeviceNodeType DeviceNodeType
		{
			get { return _unitType; }
			// Picking a type replaces any DisplayName the user typed with the type's localized
			// name, and that raises a second notification.
			set
			{
				if (_unitType != value)
				{
					_unitType = value;
					onPropertyChanged("DeviceNodeType");
					DisplayName = Drarerex.Ngp.BusinessLayer.Configuration.Parser
						.DynamicLocalization.DynamicLocalizationManager.Instance
						.GetLocalizationText(_unitType.Driver, _unitType.LocalizationKey);
				}
			}
		}

		[Browsable(false)]
		public ICollection<UnitTypeWrapper> TypeNameEnum
		{
			get { return _types; }
		}

		#region PropertyChanged implementation

		// Create the OnPropertyChanged method to raise the event
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises PropertyChanged only when a handler is attached.
		/// </summary>
		protected void onPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion PropertyChanged implementation
	}
}
