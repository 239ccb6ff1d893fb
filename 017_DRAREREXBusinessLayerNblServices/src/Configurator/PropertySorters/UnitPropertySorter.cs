/*
 * Orders unit properties by a fixed name table. Unlisted properties get no order attribute,
 * because absent members are not ordered. Orders restart at 0 for each block of related names, so
 * a value only ranks properties within one block, and properties from different blocks can share
 * the same order.
 */
using DRAREREX.Framework.UI.Utility;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters
{
    /// <summary>
    /// Класс для динамической генерации сортировки свойств.
    /// </summary>
    public class UnitPropertySorter : BasePropertySorter
    {
        #region Constructors

        public UnitPropertySorter()
            : base(false)
        {

        }

        #endregion Constructors

        #region Overriden BasePropertySorter

        protected override Dictionary<PropertyName, int> CreateOrdererDictionary()
        {
            // Keys must be unique, since a name listed twice makes the dictionary initializer
            // throw. Names cast from strings are looked up by the same cast of the incoming
            // property name; for example, "tes/port" gets 1 and sorts after "tes/transport" at 0.
            // In the device block, IpAddress 1 comes before Port 2 and MacAddress 3, while
            // BlockingConfiguration 0 leads.
            return new Dictionary<PropertyName, int>
            {
                {(PropertyName)"RegistrationStreamingName", 0},
                {(PropertyName)"RepresentationStreamingName", 1},

                {(PropertyName)"Enabled", 0},
                {PropertyName.DisplayId, 1},
                {PropertyName.DisplayName, 2},

                {PropertyName.GeoLocationLatitude, 0},
                {PropertyName.GeoLocationLongitude, 1},
                {PropertyName.GeoLocationAzimuth, 2},

                {PropertyName.BlockingConfiguration, 0},
                {PropertyName.IpAddress, 1},
                {PropertyName.Port, 2},
                {PropertyName.MacAddress, 3},
                {PropertyName.Vendor, 4},
                {PropertyName.Model, 5},
                {PropertyName.Firmware, 6},
                {PropertyName.DriverVersion, 7},

                {PropertyName.UseDefaultAuthentication, 0},
                {PropertyName.Login, 1},
                {PropertyName.Password, 2},

                {(PropertyName)"tes/transport", 0},
                {(PropertyName)"tes/port", 1},
                {(PropertyName)"tes/serialSpeed", 2},
                {(PropertyName)"tes/serialParity", 3},
                {(PropertyName)"tes/processMode", 4},
                {(PropertyName)"FontBl", 5},
                {(PropertyName)"Color", 6},
                {(PropertyName)"tes/ignoreCase", 7},
                {(PropertyName)"tes/ignoreRepeats", 8},
                {(PropertyName)"tes/dosToWin", 9},
                {(PropertyName)"tes/isUtf", 10},
                {(PropertyName)"tes/retalixMode", 11},
                {(PropertyName)"tes/templateFileName", 12},

                {(PropertyName)"LprDetector/country", 0},
                {(PropertyName)"LprDetector/minPlateHeight", 1},
                {(PropertyName)"LprDetector/maxPlateHeight", 2},
                {(PropertyName)"LprDetector/minPlateAR", 3},
                {(PropertyName)"LprDetector/maxPlateAR", 4},
                {(PropertyName)"LprDetector/timeout", 5},

                {PropertyName.Label, 0},
                {PropertyName.ConnectionParams, 1},
            };
        }

        #endregion Overriden BasePropertySorter
    }
}
