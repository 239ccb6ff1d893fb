/*
 * Describes the properties of event types implementing PosEvent so they can be shown as columns.
 * Helper turns each property of such a type into a PosEventTypeProperty carrying its name, its
 * position, and whether PosEventsGrid.Helper treats it as a hidden column.
 */
using DRAREREX.Intellect.Pos.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DRAREREX.Reporting.Pos.Code
{
    /// <summary>
    /// Описывает свойство субтипов <see cref="PosEvent"/>
    /// </summary>
    internal class PosEventTypeProperty : DRAREREX.Intellect.Pos.Contracts.IPosEventTypeProperty
    {
        #region Properties
        /// <summary>
        /// Название свойства
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// Указывает, если свойство считается скрытым.
        /// </summary>
        public bool IsHidden { get; private set; }


        /// <summary>
        /// Порядковый номер колонки
        /// </summary>
        public int Order { get; private set; }
        #endregion
        #region Public Static Methods

        internal static class Helper
        {
            public static IEnumerable<IPosEventTypeProperty> GetEventTypeProperties(Type type)
            {
                // Types that do not list PosEvent among their interfaces, including PosEvent
                // itself, yield no properties.
                if (!type.GetInterfaces().Any(i => i == typeof(PosEvent)))
                    return Enumerable.Empty<IPosEventTypeProperty>();

                // The counter is captured by the Select lambda, so Order follows the sequence in
                // which TypeDescriptor returns the properties, starting at 0.
                var index = 0;

                return TypeDescriptor
                    .GetProperties(type)
                    .Cast<PropertyDescriptor>()
                    .Select(p => new PosEventTypeProperty
                    {
                        PropertyName = p.Name,
                        Order = index++,
                        IsHidden = Models.PosEventsGrid.Helper.IsHiddenColumn(p.Name),
                    });
            }

        }
        #endregion
    }
}
