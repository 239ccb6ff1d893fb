using System.Collections.Generic;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// An extender that adds properties of its own to those a descriptor builds (e.g. a node's versions and state).
    /// </summary>
    public interface IPropertyBuilder
    {
        void Build(List<PropertyDescriptor> properties);
    }
}
