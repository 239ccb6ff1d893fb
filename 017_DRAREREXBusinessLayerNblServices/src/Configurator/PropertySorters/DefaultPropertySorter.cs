/*
 * Orders properties by the sequence of AddAttributes calls: the first call gets 0, the next 1, and
 * so on, counted per sorter instance.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters
{
    public class DefaultPropertySorter : IPropertySorter
    {
        private int _index = 0;

        public void AddAttributes(string propertyName, List<Attribute> attributes)
        {
            attributes.Add(new PropertyOrderAttribute(_index++));
        }
    }
}
