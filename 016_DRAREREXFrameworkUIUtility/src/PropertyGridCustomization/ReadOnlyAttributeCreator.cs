/*
 * Marks any settings property as read-only by returning, on each call, a new list holding one
 * ReadOnlyAttribute(true).
 */
using System;
using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public class ReadOnlyAttributeCreator : AdditionalAttributesCreator
    {
        public override IList<Attribute> CreateAttributesTo(ISettingsProperty property)
        {
            return new List<Attribute>() { new System.ComponentModel.ReadOnlyAttribute(true) };
        }
    }
}
