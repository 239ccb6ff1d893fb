/*
 * Base for sorters that add a PropertyOrderAttribute to each described property, taking the order
 * from a per-subclass name-to-order table that is built lazily on first use.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters
{
    /// <summary>
    /// Базовый и абстрактный класс для динамической генерации сортировки свойств конкретного <see cref="BusinessLayer.Contracts.LogicalObjects.Unit"/>.
    /// </summary>
    public abstract class BasePropertySorter : IPropertySorter
    {
        private Dictionary<PropertyName, int> _orderDictionary;

        /// <summary>
        /// Order given to unlisted properties: one above the table's highest value when absent
        /// members are ordered, otherwise -1, meaning none.
        /// </summary>
        private int _maxOrder;

        private readonly bool _createOrderForAbsentMembers;

        protected abstract Dictionary<PropertyName, int> CreateOrdererDictionary();

        protected BasePropertySorter(bool createOrderForAbsentMembers)
        {
            _createOrderForAbsentMembers = createOrderForAbsentMembers;
        }

        #region Реализация интерфейса IObjectDescriptorExtender

        public virtual void AddAttributes(string propertyName, List<Attribute> attributes)
        {
            // An existing order attribute is kept and never overridden.
            if (attributes.OfType<PropertyOrderAttribute>().Any())
            {
                return;
            }

            if (_orderDictionary == null)
            {
                _orderDictionary = CreateOrdererDictionary();
                // For example, a table with values 0 to 2 gives unlisted properties order 3.
                _maxOrder = _createOrderForAbsentMembers ? _orderDictionary.Max(pair => pair.Value) + 1 : -1;
            }

            int order;
            if (!_orderDictionary.TryGetValue((PropertyName)propertyName, out order))
                order = _maxOrder;
            // A negative order, which only unlisted properties get when absent members are not
            // ordered, adds no attribute.
            if (order >= 0)
                attributes.Add(new PropertyOrderAttribute(order));
        }
        #endregion Реализация интерфейса IObjectDescriptorExtender
    }
}
