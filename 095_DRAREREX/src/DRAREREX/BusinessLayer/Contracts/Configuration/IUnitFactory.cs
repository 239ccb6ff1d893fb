namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Norvivio.Bl.Config;
    using Norvivio.Bl.Discovery;
    using DynamicData.Kernel;
    using DRAREREX.BusinessLayer.Contracts.Configurator;
    using PropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;

    /// <summary>
    /// Unit factory for unit.
    /// </summary>
    public interface IUnitFactory : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets type of unit.
        /// </summary>
        UnitType Type { get; }

        /// <summary>
        /// Gets flags of supported modes, like possibility to create or edit unit.
        /// </summary>
        ESupportMode SupportedMode { get; }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        IEnumerable<PropertyDescriptor> Properties { get; }

        /// <summary>
        /// Get the property by name.
        /// </summary>
        /// <param name="name">The property name.</param>
        Optional<PropertyDescriptor> this[string name] { get; }

        /// <summary>
        /// Returns the property value by its name.
        /// </summary>
        /// <typeparam name="T">Property type.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Typed value.</returns>
        /// <remarks>
        /// Searches the property by its name in the <see cref="Properties"/> collection and
        /// returns its value wrapped into the <see cref="ValueWrapper{T}"/>.
        /// </remarks>
        T GetPropertyValue<T>([CallerMemberName] string propertyName = null);

        /// <summary>
        /// Sets the property value by its name.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">Value to set.</param>
        /// <remarks>
        /// Searches the property by its name in the <see cref="Properties"/> collection and
        /// sets the specified value as its <see cref="ValueWrapper{T}"/>.
        /// </remarks>
        void SetPropertyValue([CallerMemberName] string propertyName = null, object value = null);

        /// <summary>
        /// Adds the property.
        /// </summary>
        /// <param name="property">The property.</param>
        void AddProperty(PropertyDescriptor property);
    }
}
