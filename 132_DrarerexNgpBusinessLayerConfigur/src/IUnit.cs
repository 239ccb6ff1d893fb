namespace Drarerex.Ngp.BusinessLayer.Configuration
{
    using System;

    /// <summary>
    /// Базовый интерфейс для сущностей конфигурации.
    /// </summary>
    public interface IUnit : IDisposable
    {
        /// <summary>
        /// Системное имя юнита.
        /// </summary>
        string GetUid();

        /// <summary>
        /// Возвращает внутренее имя типа, унаследованного от <see cref="IUnit"/>
        /// </summary>
        /// <returns>
        /// Внутренее имя типа.
        /// </returns>
        string GetTypeName();

        /// <summary>
        /// Имя, отображаемое для системы и администратора.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Определяет, включен ли юнит в текущей пользовательской конфигурации.
        /// </summary>
        bool Enabled { get; set; }
        
        /// <summary>
        /// Restores default values of the unit's own configuration.
        /// </summary>
        void ResetToDefault();
    }
}
