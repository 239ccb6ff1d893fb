/*
 * A PropertyValue that also carries a frame size; the base class handles the raw value, dependent
 * unit type, default flag, localization key and driver.
 */
using System.Drawing;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class ResolutionPropertyValue : PropertyValue
    {
        private readonly Size _resolution;

        public Size Resolution
        {
            get { return _resolution; }
        }

        public ResolutionPropertyValue(object value, Size resolution, UnitType dependentUnitType, bool defaultValue, string localizationKey, Driver driver)
            : base(value, dependentUnitType, defaultValue, localizationKey, driver)
        {
            _resolution = resolution;
        }
    }
}
