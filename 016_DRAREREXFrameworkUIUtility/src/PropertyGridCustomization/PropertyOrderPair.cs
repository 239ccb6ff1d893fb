/*
 * Pairs a property name with an integer sort key. Pairs sort by ascending key, and names take no
 * part in the comparison.
 */
using System;

using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    internal class PropertyOrderPair : IComparable<PropertyOrderPair>
    {
        private readonly int _order;
        private readonly string _name;

        public PropertyOrderPair(string name, int order)
        {
            _name = name.ArgumentNotNull(nameof(name));
            _order = order;
        }

        public string Name => _name;
        
        /// <summary>
        /// Compares keys only: order -10 against 5 gives -1, and two pairs with order 3 give 0. A
        /// null other throws.
        /// </summary>
        public int CompareTo(PropertyOrderPair other)
        {
            if (_order < other._order)
            {
                return -1;
            }

            if (other._order == _order)
            {
                return 0;
            }

            return 1;

        }
    }
}
