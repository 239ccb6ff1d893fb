/*
 * Gives device setting names fixed sort positions for property-grid ordering: Vendor first at 0
 * through MACAddress at 9. Any name not listed gets one shared position after the last listed one.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
	public class DeviceSettingOrderer : IStringOrderer
	{
		private readonly IDictionary<string, int> _orderDictionary;
		private readonly int _maxOrder;

		public DeviceSettingOrderer()
		{
			_orderDictionary = new Dictionary<string, int>
			                     {
			                     	{ "Vendor", 0 },
			                     	{ "Model", 1 },
			                     	{ "Firmware", 2 },
			                     	{ "DriverName", 3 },
			                     	{ "DriverVersion", 4 },
			                     	{ "LANAddress", 5 },
			                     	{ "IPPort", 6 },
			                     	{ "DisplayId", 7 },
			                     	{ "DisplayName", 8 },
			                     	{ "MACAddress", 9 },
			                     };

            // The highest listed value is 9, so unknown names get 10 and sort after MACAddress,
            // tied with each other.
            _maxOrder = _orderDictionary.Max(pair => pair.Value) + 1;
		}

		public int GetOrder(string orderingValue)
		{
			int order;

			// Lookup uses the default case-sensitive comparer, so "vendor" gets 10; a null name
			// makes TryGetValue throw ArgumentNullException.
			if (!_orderDictionary.TryGetValue(orderingValue, out order))
				order = _maxOrder;

			return order;
		}
	}
}
