using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Marks a descriptor's property that the property grid view is not to show.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyGridViewIgnoreAttribute : Attribute
    {
    }
}
