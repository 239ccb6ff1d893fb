/*
 * Gives the base setting orderer a map from hostable-object setting name to position and passes
 * false to the base constructor. The numbers restart at 0 several times, so several names share a
 * position; for example "RegistrationStreamingName", "Enabled", "BlockingConfiguration",
 * "UseDefaultAuthentication", "tes/transport" and "LprDetector/country" all map to 0.
 */
using System.Collections.Generic;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors.Orderers
{
    public class HostableSettingOrderer : BaseSettingOrderer
    {
        public HostableSettingOrderer()
            : base(false)
        {
        }

        protected override Dictionary<string, int> CreateOrdererDictionary()
        {
            // A collection initializer calls Add, so a key written twice would throw
            // ArgumentException when the dictionary is built, unlike the indexer used in
            // DeviceSettingOrderer. Keys containing "/" are full names, matched as they stand.
            // "FontBl" and "Color" take 5 and 6 in the run that starts at "tes/transport", so they
            // sit between "tes/processMode" (4) and "tes/ignoreCase" (7).
            return new Dictionary<string, int>
                       {
                           { "RegistrationStreamingName", 0 },

                           { "RepresentationStreamingName", 1 },

                           { "Enabled", 0 },
                           { "DisplayId", 1 },
                           { "DisplayName", 2 },
                           { "BlockingConfiguration", 0 },
                           { "IPAddress", 1 },
                           { "IPPort", 2 },
                           { "MACAddress", 3 },
                           { "Vendor", 4 },
                           { "Model", 5 },
                           { "Firmware", 6 },
                           { "DriverVersion", 7 },
                           { "UseDefaultAuthentication", 0 },
                           { "Login", 1 },
                           { "Password", 2 },
                           { "tes/transport", 0 },
                           { "tes/port", 1 },
                           { "tes/serialSpeed", 2 },
                           { "tes/serialParity", 3 },
                           { "tes/processMode", 4 },
                           { "FontBl", 5 },
                           { "Color", 6 },
                           { "tes/ignoreCase", 7 },
                           { "tes/ignoreRepeats", 8 },
                           { "tes/dosToWin", 9 },
                           { "tes/isUtf", 10 },
                           { "tes/retalixMode", 11 },
                           { "tes/templateFileName", 12 },
                           { "LprDetector/country", 0 },
                           { "LprDetector/minPlateHeight", 1 },
                           { "LprDetector/maxPlateHeight", 2 },
                           { "LprDetector/minPlateAR", 3 },
                           { "LprDetector/maxPlateAR", 4 },
                           { "LprDetector/timeout", 5 } 
                       };
        }
    }
}
