using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Adds attributes (editors, converters, filters) to the attributes of a descriptor's property as the
    /// descriptor creates it; it runs after the descriptor's own attributes are set.
    /// </summary>
    public interface IAttributesCreator : IObjectDescriptorExtender
    {
        void AddAttributes(string propertyName, List<Attribute> attributes);
    }
}
