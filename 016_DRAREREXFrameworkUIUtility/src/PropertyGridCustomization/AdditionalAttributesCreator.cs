/*
 * Base for objects that produce extra attributes for a given settings property.
 */
using System;
using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public abstract class AdditionalAttributesCreator
    {
        public abstract IList<Attribute> CreateAttributesTo(ISettingsProperty property);
    }
}
