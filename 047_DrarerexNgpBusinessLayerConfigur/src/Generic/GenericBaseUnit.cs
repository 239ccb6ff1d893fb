/*
 * Base for units whose property set is replaced at run time from JSON. UpdateGenericProperties
 * parses the JSON against the unit type's driver, then swaps the type's properties under a lock
 * while flagging the update as in progress. It then rebuilds the dynamic property container and
 * asks a parent DeviceUnit to reapply its blocking configuration.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic
{
    public abstract class GenericBaseUnit : BaseUnit, IGenericPropertiesHolder
    {
        public GenericBaseUnit(NgpApplicationUnit ngpApplication, UnitType unitType)
            : base(ngpApplication, unitType)
        {
        }

        public GenericBaseUnit(NgpApplicationUnit ngpApplication)
            : base(ngpApplication)
        {
        }

        public virtual void UpdateGenericProperties(string jsonData, int childIndex)
        {
            // Units built without a unit type have nothing to update.
            if (BaseUnitType == null)
            {
                return;
            }

            // Parsing happens outside the lock, so only the swap is serialized.
            var unitProperties = DeviceTypeJsonFactory.ParseProperties(BaseUnitType.Driver, jsonData);

            lock (UpdatePropertiesLocker)
            {
                // The flag stays set while the properties are cleared and refilled, covering the
                // window in which the type has an incomplete property list.
                UpdatePropertiesInProgress = true;

                BaseUnitType.Properties.Clear();

                foreach (var prop in unitProperties)
                {
                    BaseUnitType.AddProperty(prop);
                }

                InitializeDynamicPropertyContainer(BaseUnitType);

                UpdatePropertiesInProgress = false;
            }

            // Only a parent that is a DeviceUnit reapplies blocking configuration.
            var deviceUnit = NgpApplication as DeviceUnit;
            if (deviceUnit != null)
            {
                deviceUnit.ApplyBlockingConfiguration();
            }
        }
    }
}
