using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Определяет интерфейс для доп. атрибутов
    /// </summary>
    public interface IAdditionalAttributesCreator
    {
        /// <summary>
        /// Создать атрибуты
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <returns>Атрибуты</returns>
        IList<Attribute> CreateAttributes(IUnitPropertyDescriptor property);
    }
}
