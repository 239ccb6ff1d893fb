/*
 * Attribute for properties that carries a ListSortDirection, which can also be reassigned after
 * construction.
 */
using System;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SortDirectionAttribute : Attribute
    {
        public SortDirectionAttribute(ListSortDirection direction)
        {
            Direction = direction;
        }

        public ListSortDirection Direction { get; set; }
    }
}
