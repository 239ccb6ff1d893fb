/*
 * Models a vehicle-category selection as six boolean flags whose property names match members of
 * the VehicleClass enum aliased as EG. GetNames turns the properties into name and localized-name
 * pairs via reflection, GetValue reads a flag by that name, and ToClass parses the same name into
 * an EG value. In this way one property name links the selection, the enum and its label.
 * GetDisplayName goes the other way, from an EG value to the localized label attached to the
 * matching property.
 */
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using System;
using System.Linq;
using System.Reflection;
using System.Web;
using EG = DRAREREX.Intellect.Auto.Models.VehicleClass;

namespace DRAREREX.Reporting.AutoPlugin.Models
{
    public class VehicleType
    {
        [LocalizedDisplayName("Auto", "VehicleType_Motorcycle")]
        public bool Motorcycle { get; set; }

        [LocalizedDisplayName("Auto", "VehicleType_Car")]
        public bool Car { get; set; }

        [LocalizedDisplayName("Auto", "VehicleType_SmallTruck")]
        public bool SmallTruck { get; set; }

        [LocalizedDisplayName("Auto", "VehicleType_LargeTruck")]
        public bool LargeTruck { get; set; }

        [LocalizedDisplayName("Auto", "VehicleType_Bus")]
        public bool Bus { get; set; }

        [LocalizedDisplayName("Auto", "VehicleType_TrailersAndRoadtrains")]
        public bool TrailersAndRoadtrains { get; set; }

        public bool GetValue(string name)
        {
            return (bool)this.GetType().GetProperty(name).GetValue(this, null);
        }


        /// <summary>
        /// Enum.Parse here is case-sensitive and throws for a name with no matching EG member:
        /// "Car" parses, but "car" does not.
        /// </summary>
        public static EG ToClass(string name)
        {
            return (EG) Enum.Parse(typeof (EG), name);
        }
        public static LocalizedConstParam[] GetNames()
        {
            return
                typeof (VehicleType)
                    .GetProperties()
                    .Where(pi => pi.PropertyType.IsPublic)
                    .Select(pi => new LocalizedConstParam
                        {
                            Name = pi.Name.ToString(), 
                            LocalizedName = pi.getDisplayName()
                        })
                    .ToArray();
        }

        /// <summary>
        /// Each case reads the display-name attribute of the property named like the enum member;
        /// any other EG value falls through to String.Empty.
        /// </summary>
        public static string GetDisplayName(EG vehicleClass)
        {
            switch (vehicleClass)
            {
                case EG.Motorcycle:
                    return typeof(VehicleType).GetProperty("Motorcycle").getDisplayName();

                case EG.Car:
                    return typeof(VehicleType).GetProperty("Car").getDisplayName();

                case EG.SmallTruck:
                    return typeof(VehicleType).GetProperty("SmallTruck").getDisplayName();

                case EG.LargeTruck:
                    return typeof(VehicleType).GetProperty("LargeTruck").getDisplayName();

                case EG.Bus:
                    return typeof(VehicleType).GetProperty("Bus").getDisplayName();

                case EG.TrailersAndRoadtrains:
                    return typeof(VehicleType).GetProperty("TrailersAndRoadtrains").getDisplayName();
            }
            return String.Empty;
        }
    }
}
