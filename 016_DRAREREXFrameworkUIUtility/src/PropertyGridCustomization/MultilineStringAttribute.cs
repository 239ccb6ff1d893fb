using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Marks a string property of the property grid that is edited over several lines.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MultilineStringAttribute : Attribute
    {
    }
}
