using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// The order of a property in the property grid: another name of PropertyOrderAttribute, which
    /// the sorters read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DisplayOrderAttribute : PropertyOrderAttribute
    {
        public DisplayOrderAttribute(int order) : base(order)
        {
        }
    }
}
