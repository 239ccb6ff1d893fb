/*
 * Exposes a role's time zone, which the role stores as a Guid, as a property-grid property of type
 * Timezone. GetValue resolves the Guid on each call through the timezone manager whose domain
 * matches this descriptor's domain, and SetValue keeps only the chosen zone's Id.
 * TimeZoneTypeConverter handles display, and reset and serialization are turned off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;

using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;


namespace DRAREREX.BusinessLayer.Security
{
    public class TimezonePropertyDescriptor : PropertyDescriptor
    {
        private readonly IRole _role;
        private readonly AttributeCollection _attributes;
        private bool _isReadOnly;
        /// <summary>
        /// Used only to find the timezone manager whose Domain equals it; unlike the role, it is
        /// not null-checked.
        /// </summary>
        private readonly IDomain _domain;

        public TimezonePropertyDescriptor(IDomain domain, IRole role, bool isReadOnly) : base("TimeZone", null)
        {
            _domain = domain;
            _role = Guard.ArgumentNotNull(role, "role");
            _isReadOnly = isReadOnly;

            var attributes = new List<Attribute>
            {
                new CategoryAttribute("TimezonePropertyDescriptor_Category"),
                new DescriptionAttribute("TimezonePropertyDescriptor_Description"),
                new DisplayNameAttribute("TimezonePropertyDescriptor_DisplayName"),
                new TypeConverterAttribute(typeof (TimeZoneTypeConverter))
            };

            _attributes = new AttributeCollection(attributes.ToArray());
        }

        public override Type PropertyType
        {
            get { return typeof(garvito.ngp.BusinessLayer.Global.Timezone); }
        }

        public override Type ComponentType
        {
            get { return null; }
        }

        public override bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        public override AttributeCollection Attributes
        {
            get { return _attributes; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Fetches the business-layer provider on every call, takes the first timezone manager for
        /// _domain, and returns the zone whose Id equals the role's Timezone. Returns null when no
        /// manager belongs to the domain or no zone has that Id.
        /// </summary>
        public override object GetValue(object component)
        {
            var timezoneManager =
                ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.TimezoneManagers.FirstOrDefault(o => o.Domain == _domain);
            if(timezoneManager != null)
            {
                return timezoneManager.GetZones().FirstOrDefault(o => o.Id == _role.Timezone);
            }
            return null;
        }
        
        /// <summary>
        /// Any value that is not a Timezone, null included, is stored as Guid.Empty; otherwise only
        /// the zone's Id is written to the role.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            var timezone = value as Timezone;
            _role.Timezone = timezone == null ? Guid.Empty : timezone.Id;
        }
    }
}
