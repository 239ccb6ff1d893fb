/*
 * Gives property names a sort position from a fixed table supplied by each subclass. Names not in
 * the table get either one more than the largest value in the table or -1, chosen by a constructor
 * flag.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors.Orderers
{
    public abstract class BaseSettingOrderer : IStringOrderer
    {
        private readonly Dictionary<string, int> _orderDictionary;
        private readonly int _maxOrder;

        /// <summary>
        /// Called from the base constructor, before the subclass's own fields are initialised, so
        /// implementations must build the table without using instance state.
        /// </summary>
        protected abstract Dictionary<string, int> CreateOrdererDictionary();

        protected BaseSettingOrderer(bool createOrderForAbsentMembers)
        {
            _orderDictionary = CreateOrdererDictionary();
            // Example: with a largest value of 1, the flag gives unknown names 2, or -1 without
            // the flag. With the flag set, an empty table makes Max throw.
            _maxOrder = createOrderForAbsentMembers ? _orderDictionary.Max(pair => pair.Value) + 1 : -1;
        }

        #region IStringOrderer implementation

        public int GetOrder(string orderingValue)
        {
            int result;
            if (!_orderDictionary.TryGetValue(orderingValue, out result))
            {
                result = _maxOrder;
            }

            return result;
        }

        #endregion
    }
}
