/*
 * Creates child units of one UnitType by reflection, and exposes that type's ID, localized name
 * and count limits to the collection that offers it.
 */
using System;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public class UnitCollectionItemFactory : IUnitCollectionItemFactory
    {
        public UnitCollectionItemFactory(NgpApplicationUnit parent, UnitType unitType, Type dotNetType)
        {
            _parent = parent;
            // unitType and dotNetType go through GuardBl.ArgumentNotNull, while parent is stored
            // as given.
            _unitType = GuardBl.ArgumentNotNull(unitType, "unitType");
            _dotNetType = GuardBl.ArgumentNotNull(dotNetType, "dotNetType");
        }

        protected UnitType _unitType;
        protected Type _dotNetType;
        protected NgpApplicationUnit _parent;

        public Type DotNetType
        {
            get { return _dotNetType; }
        }

        public virtual string TypeName
        {
            get { return _unitType.Id; }
        }

        public virtual string LocalizedTypeName
        {
            get
            {
                return Parser.DynamicLocalization.DynamicLocalizationManager.Instance.GetLocalizationText(_unitType.Driver, _unitType.LocalizationKey);
            }
        }

        public virtual uint MinimumCount
        {
            get { return _unitType.MinCount; }
        }

        public virtual uint MaximumCount
        {
            get { return _unitType.MaxCount; }
        }

        /// <summary>
        /// DotNetType needs a public constructor taking the parent, plus one taking the parent and
        /// a state string for the other overload; otherwise Activator.CreateInstance throws
        /// MissingMethodException.
        /// </summary>
        public virtual IUnit CreateInstance()
        {
            return (IUnit)Activator.CreateInstance(DotNetType, _parent);
        }

        public virtual IUnit CreateInstance(string state)
        {
            return (IUnit)Activator.CreateInstance(DotNetType, _parent, state);
        }
    }
}
