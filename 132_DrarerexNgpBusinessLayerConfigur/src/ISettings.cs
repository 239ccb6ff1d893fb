namespace Drarerex.Ngp.BusinessLayer.Configuration
{
    using System;
    using System.Collections.Generic;

    #region Set of Interfaces

    /// <summary>
    /// <para>Интерфейс конфигурируемых объектов.</para>
    /// </summary>
    public interface IConfigurable
    {
        /// <summary>
        /// Returns the property set that can be saved, reset and watched for changes.
        /// </summary>
        ISettings GetSettings();
    }

    /// <summary>
    /// Описатель совокупности доступных для конфигурации свойств.
    /// </summary>
    public interface ISettingsDescriptor
    {
        /// <summary>
        /// Коллекция дескрипторов всех настроек данного компонента.
        /// </summary>
        ISettingsPropertyCollection Properties { get; }
    }

    /// <summary>
    /// Представляет последовательность атрибутов (<see cref="Attribute"/>).
    /// </summary>
    public interface ISettingsAttributeCollection : ICollection<Attribute>
    {
        /// <summary>
        /// Преобразует последоватиьлность в массив.
        /// </summary>
        Attribute[] ToArray();

        /// <summary>
        /// Получает атрибут типа <paramref name="type"/> для текущего объекта.
        /// </summary>
        /// <param name="type">Тип получаемого атрибута. Это должен быть тип, производный от <see cref="Attribute"/></param>
        /// <returns>
        /// Тип получаемого атрибута; либо <see langword="null"/>, если атрибут с типом <paramref name="type"/>  не найден.
        /// </returns>
        Attribute GetCustomAttribute(Type type);
    }

    /// <summary>
    /// Интерфейс описателя свойства, доступного для конфигурирования.
    /// </summary>
    public interface ISettingsProperty
    {
        /// <summary>
        /// Функции доступа для свойства.
        /// </summary>
        ISettingsDescriptor SettingsDescriptor { get; }

        /// <summary>
        /// Имя свойства.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Тип свойства
        /// </summary>
        Type PropertyType { get; }
        /// <summary>
        /// Extra metadata of the property; GetCustomAttribute returns null when the type is absent.
        /// </summary>
        ISettingsAttributeCollection Attributes { get; }

        /// <summary>
        /// Возвращает объект, указывающий значение свойства по умолчанию.
        /// </summary>
        object DefaultValue { get; }

        /// <summary>
        /// Определяет, разрешено ли доступно ли свойство только для чтения.
        /// </summary>
        /// <value>
        /// <see langword="true" /> если разрешено только чтение, иначе <see langword="false" />.
        /// </value>
        bool IsReadOnly { get; }

    }

    /// <summary>
    /// Представляет последовательность дескрипторов свойств.
    /// </summary>
    public interface ISettingsPropertyCollection : IDictionary<string, ISettingsProperty>
    {
        /// <summary>
        /// Преобразует последовательность в массив.
        /// </summary>
        ISettingsProperty[] ToArray();
    }

    /// <summary>
    /// Интерфейс значения свойства.
    /// </summary>
    public interface ISettingsPropertyValue
    {
        /// <summary>
        /// Дескриптор свойства.
        /// </summary>
        ISettingsProperty SettingsProperty { get; }

        /// <summary>
        /// Значения свойства.
        /// </summary>
        object Value { get; set; }

    }

    /// <summary>
    /// Набор конфигурируемых свойств объекта, реализующего интерфейс <see cref="IConfigurable"/>.
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Описатель свойств.
        /// </summary>
        ISettingsDescriptor SettingsDescriptor { get; }
        
        /// <summary>
        /// Интерфейс к последовательности значений свойств.
        /// </summary>
        ISettingsPropertyValueCollection PropertiesValue { get; }

        
        /// <summary>
        /// Определяет наличие значений по умолчанию.
        /// </summary>
        bool HasDefault { get; }

        /// <summary>
        /// Вызывает для каждого свойства инициализацию настроек по умолчанию.
        /// </summary>
        void ResetToDefault();


        /// <summary>
        /// Определяет, что коллекция свойств текущей конфигурации проинициализирована данными,
        /// полученными из базы.
        /// </summary>
        bool IsPersistent { get; }

        /// <summary>
        /// Сохраняет значения свойств.
        /// </summary>
        void Save();
        
        /// <summary>
        /// Вызывает у каждого свойства обновление из внешнего источника, если таковой поддерживается 
        /// применительно к настройке.        
        /// </summary>        
        void Update();

        /// <summary>
        /// Определяет, что значения свойств изменились с момента последнего сохранения.
        /// </summary>
        bool IsModified { get; }

        /// <summary>
        /// Происходит после изменения состояния, возвращаемого <see cref="ISettings.IsModified"/>.
        /// </summary>
        event EventHandler IsModifiedChanged;

        /// <summary>
        /// Происходит после изменения значения свойства.
        /// </summary>
        event EventHandler<SettingPropertyChangedEventArg> PropertyValueChanged;
    }
    #endregion
}
