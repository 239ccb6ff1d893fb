using System;

namespace DRAREREX.Framework.Utility.Attributes
{
    /// <summary>
    /// Attribute to indicate the defined order of a property in the PropertyGrid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private readonly int _order;

        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }

        public int Order
        {
            get { return _order; }
        }
    }
}
