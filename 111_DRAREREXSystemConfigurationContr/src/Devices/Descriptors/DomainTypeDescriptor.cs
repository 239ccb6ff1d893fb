/*
 * Wraps a domain unit type descriptor as a property-grid object descriptor whose only property is
 * the unit's display name. Identity, removal state and the combined id-and-name text are read from
 * the wrapped unit, with removal also written back to it, while DisplayName is read and written
 * through the base class's property values. Properties are built in CreateProperties, because the
 * object properties collection throws.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Devices;
using DynamicData.Kernel;

#endregion

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class DomainTypeDescriptor : BaseObjectDescriptor, IDomainTypeDescriptor
    {
        /// <summary>
        /// The base class receives a fresh placeholder object, and the unit is checked with
        /// Guard.ArgumentNotNull before being stored.
        /// </summary>
        public DomainTypeDescriptor(IDomainUnitTypeDescriptor domainUnit) : base(false, new Object())
        {
            Unit = Guard.ArgumentNotNull(domainUnit, nameof(domainUnit));
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            throw new NotSupportedException();
        }

        protected override void CreateProperties(DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            var name = Unit[PropertyName.DisplayName];
            // A wrapper is added only when the unit has a DisplayName property, and it is labelled
            // with the unit's current display name.
            name.IfHasValue(property => cache.Edit(updater => AddObjectProperty(updater, new ValuePropertyDescriptor(property, Unit.DisplayName))));

            // Initialization is signalled even when no property was added.
            RaisePropertiesInitialized();
        }

        #region IDomainTypeDescriptor

        public IDomainUnitTypeDescriptor Unit { get; }

        public string DisplayIdWithName => Unit.DisplayIdWithName;

        public DisplayId DisplayId
        {
            get => Unit.DisplayId;
            // Assignments are ignored, so DisplayId always reflects the unit.
            set { }
        }
        
        public string DisplayName
        {
            get => GetPropertyValue<String>((String)PropertyName.DisplayName);
            set => SetPropertyValue((String)PropertyName.DisplayName, value);
        }

        public override bool IsRemoving
        {
            get => Unit.IsRemoving;
            set => Unit.IsRemoving = value;
        }

        #endregion
    }
}
