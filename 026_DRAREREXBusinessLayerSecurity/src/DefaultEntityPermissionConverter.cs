/*
 * Gives a property grid the enum's values as standard choices, minus the first value
 * Enum.GetValues returns, and caches that reduced list on the converter instance.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Скрывает из аспект из перечисления аспектов
    /// </summary>
    public class DefaultEntityPermissionConverter : LocalizableEnumTypeConverter
    {
        /// <param name="type">Класс аспект к которому применяется конвертер</param>
        public DefaultEntityPermissionConverter(Type type)
            : base(type)
        {
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The list is built on the first call only. Later calls reuse it, even with a
            // different context.
            if (_values == null)
            {
                Array enumList = Enum.GetValues(EnumType);
                // The length is one less than the enum's. For A=0, B=1, C=2 the array holds B and
                // C. An enum with no members gives length -1 and throws.
                Array standardValue = Array.CreateInstance(EnumType, enumList.Length - 1);
                Array.Copy(enumList, 1, standardValue, 0, standardValue.Length);
                _values = new StandardValuesCollection(standardValue);
            }

            return _values;
        }

        private StandardValuesCollection _values;
    }
}
