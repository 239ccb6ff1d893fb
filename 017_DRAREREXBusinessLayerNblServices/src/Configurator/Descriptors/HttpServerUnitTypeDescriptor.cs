/*
 * Describes an HTTP server configuration unit for the property grid. The constructor registers a
 * PrefixValidator extender, each property passed through CreateAttributes is filed under the
 * web-server category, and the Prefix property's descriptor is wrapped in a
 * PrefixPropertyDescriptor seeded with its current value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class HttpServerUnitTypeDescriptor : UnitTypeDescriptor
    {
        /// <summary>
        /// Built once per instance by putting "2. " in front of the localized web-server text;
        /// every attribute list built by CreateAttributes reuses this exact category string.
        /// </summary>
        private readonly String HTTP_SERVER_PROPERTIES_CATEGORY = String.Concat("2. ", StringResources.HostControl_WebServer);

        public HttpServerUnitTypeDescriptor(
                   IConfigUnit configUnit,
                   String domain,
                   Norvivio.Bl.Config.EUnitDisplayMode displayMode,
                   IUnitTypeDescriptor parent = null)
            : base(configUnit, domain, displayMode, parent)
        {
            Extenders.Add(new PrefixValidator());
        }

        protected override void CreateAttributes(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes)
        {
            // Base attributes are collected first, so this category is appended after whatever the
            // base supplies.
            base.CreateAttributes(property, attributes);            

            attributes.Add(new CategoryAttribute(HTTP_SERVER_PROPERTIES_CATEGORY));            
        }

        public override PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes)
        {
            PropertyDescriptor propertyDescriptor = base.CreatePropertyDescriptor(property, attributes);

            // A null base result is returned unchanged, and only the Prefix property is wrapped; a
            // null or non-string value is passed as an empty string.
            if (propertyDescriptor != null && property.Id == PropertyName.Prefix)
            {
                return new PrefixPropertyDescriptor(propertyDescriptor, property.Value as String ?? "", false);
            }

            return propertyDescriptor;
        }
    }
}
