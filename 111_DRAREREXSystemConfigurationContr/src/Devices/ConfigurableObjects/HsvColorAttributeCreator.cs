/*
 * Attaches an HSV color editor and type converter to the setting named "hsvBoundaryValues"; every
 * other setting gets an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration;
using System.Drawing.Design;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class HsvColorAttributeCreator : AdditionalAttributesCreator
    {
        public override IList<Attribute> CreateAttributesTo(ISettingsProperty property)
        {
            IList<Attribute> additionalAttributes = new List<Attribute>();
            // The match is by exact, case-sensitive property name, so a differently cased name
            // gets no attributes.
            if (property.Name == "hsvBoundaryValues")
            {
                // The editor attribute selects HsvColorTypeEditor for editing, and the converter
                // attribute selects HsvColorTypeConverter.
                additionalAttributes.Add(new EditorAttribute(typeof(HsvColorTypeEditor), typeof(UITypeEditor)));
                additionalAttributes.Add(new TypeConverterAttribute(typeof(HsvColorTypeConverter)));

                return additionalAttributes;
            }

            return additionalAttributes;
        }
    }
}
