/*
 * Parameters for creating a device, built by passing null to the base constructor. DriverName
 * forwards to the base CurrentDriverName and is hidden from the property grid.
 */
using System.ComponentModel;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	public class DeviceFactoryParams : DiscoveredDeviceFactoryParams
	{
		public DeviceFactoryParams()
			: base(null)
		{
		}

		/// <summary>
		/// The enum and read-only bindings name members that the base class is expected to supply.
		/// </summary>
		[VariableValueEnum("DriverNameEnum")]
		[VariableReadOnly("DriverNameReadOnly")]
		[LocalizedCategory("Category_NewDeviceType")]
		[LocalizedDisplayName("DeviceFactoryParams_DriverName")]
		[LocalizedDescription("DeviceFactoryParams_DriverNameDescription")]
		[Browsable(false)]
		public string DriverName
		{
			get { return CurrentDriverName; }
			set { CurrentDriverName = value; }
		}
	}
}
