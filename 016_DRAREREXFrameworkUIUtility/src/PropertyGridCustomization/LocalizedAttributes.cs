using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Localizes the display name of the property it is put on: the key is the name of the type given and the
    /// property's name (e.g. PropertyName_Name) in the StringResources; without an entry the property's name shows.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizedDisplayNameAttribute(Type keyType, [CallerMemberName] string memberName = null)
            : base(StringResources.ResourceManager.GetString(keyType.Name + "_" + memberName) ?? memberName)
        {
        }
    }

    /// <summary>
    /// Localizes the description of the property it is put on (key: type name, property name, "_Description").
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute(Type keyType, [CallerMemberName] string memberName = null)
            : base(StringResources.ResourceManager.GetString(keyType.Name + "_" + memberName + "_Description") ?? string.Empty)
        {
        }
    }

    /// <summary>
    /// Localizes the category of the property it is put on (key: type name, property name, "_Category"); without an
    /// entry the property keeps the default category.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(Type keyType, [CallerMemberName] string memberName = null)
            : base(StringResources.ResourceManager.GetString(keyType.Name + "_" + memberName + "_Category") ?? Default.Category)
        {
        }
    }
}
