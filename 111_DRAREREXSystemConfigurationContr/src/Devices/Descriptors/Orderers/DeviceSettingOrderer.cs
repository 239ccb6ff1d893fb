/*
 * Gives the base setting orderer a map from device setting name to position, built from one fixed
 * list of names, and passes true to the base constructor.
 */
using System.Collections.Generic;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors.Orderers
{
    public class DeviceSettingOrderer : BaseSettingOrderer
    {
        public DeviceSettingOrderer()
            : base(true)
        {
        }

        protected override Dictionary<string, int> CreateOrdererDictionary()
        {
            // A name's position in this list becomes its number, from "DeviceInfoCategory" at 0 to
            // "MACAddress" at 10.
            List<string> wellKnownAttributesOrder = new List<string>(new[]
                                                                         {
                                                                             "DeviceInfoCategory",
                                                                             "Vendor",
                                                                             "Model",
                                                                             "Firmware",
                                                                             "DriverName",
                                                                             "DriverVersion",
                                                                             "LANAddress",
                                                                             "IPPort",
                                                                             "DisplayId",
                                                                             "DisplayName",
                                                                             "MACAddress"
                                                                         });

            Dictionary<string, int> q = new Dictionary<string, int>();
            // Worked example: i = 1 stores "Vendor" → 1, and i = 6 stores "LANAddress" → 6.
            for (int i = 0; i < wellKnownAttributesOrder.Count; i++)
            {
                // The indexer overwrites an existing key, so a name listed twice would keep its
                // last index instead of throwing.
                q[wellKnownAttributesOrder[i]] = i;
            }

            return q;
        }
    }
}
