/*
 * Exposes every property that TypeDescriptor reports for the wrapped settings object to the base
 * descriptor, unchanged and unfiltered, so a property grid can show the object as it is.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.General;

public sealed class ConfigurationSettingsTypeDescriptor<T> : BaseObjectDescriptor where T : class
{
    public ConfigurationSettingsTypeDescriptor(T configurationSettings) : base(false, configurationSettings)
    {
    }

    protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
    {
        PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(WrappedObject);
        // Cast and ToList copy the descriptors into a new list; an object with no public
        // properties yields an empty list.
        return propertyDescriptorCollection.Cast<PropertyDescriptor>().ToList();
    }
}
