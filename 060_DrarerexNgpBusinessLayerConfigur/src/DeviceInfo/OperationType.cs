/*
 * A unit type for operations that adds nothing to UnitType beyond passing its constructor
 * arguments through.
 */
using garvito.ngp.Common;


namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class OperationType : UnitType
	{
        public OperationType(Driver driver,  string groupName, string id, string localizationKey) : base(driver, groupName, id, localizationKey)
        { }
    }
}
