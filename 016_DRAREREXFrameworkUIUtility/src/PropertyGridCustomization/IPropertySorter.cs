using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Sets the order in which a descriptor's properties are shown: adds a PropertyOrderAttribute to the attributes
    /// of each property it is asked about.
    /// </summary>
    public interface IPropertySorter : IObjectDescriptorExtender
    {
        void AddAttributes(string propertyName, List<Attribute> attributes);
    }
}
