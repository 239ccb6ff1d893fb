namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System;
    using System.ComponentModel;
    using Norvivio.Bl.Config;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

    /// <summary>
    /// Descriptor for property of configuration unit.
    /// </summary>
    /// <remarks>
    /// Contains general information about a property of configuration unit, as well as changes notifications
    /// support. Typically used by values editor components.
    /// <para>
    /// Property value access through this interface is equivalent to four-level <c>Value != null ?  Value.Data</c>
    /// access chain. <see cref="Value"/> returns the <c>null</c> if the neither <see cref="Property"/> nor its
    /// <c>Value</c> is not set (the descriptor is in an invalid state).
    /// </para>
    /// </remarks>
    public interface IUnitPropertyDescriptor : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets a name of the property.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a type of the property.
        /// </summary>
        Type PropertyType { get; }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets constraint for primitive types.
        /// </summary>
        RangeConstraint RangeConstraint { get; }

        /// <summary>
        /// Gets property value constraints.
        /// </summary>
        EnumerationConstraints EnumConstraint { get; }

        /// <summary>
        /// Gets or sets object descriptor extender.
        /// </summary>
        IBaseObjectDescriptor ExpandableTypeDescriptor { get; set; }

        /// <summary>
        /// Gets a value, indicating whether the property is an object containing child properties.
        /// </summary>
        bool PropertiesSupported { get; }

        /// <summary>
        /// Returns a collection of child properties of the specified type that currently belong to the component.
        /// </summary>
        /// <param name="instance">An instance of the component whose properties you want to return.</param>
        /// <param name="filter">
        /// An array of type <see cref="Attribute"/> to use as a filter. This parameter can be null.
        /// </param>
        PropertyDescriptorCollection GetChildProperties(object instance = null, Attribute[] filter = null);

        /// <inheritdoc cref="TypeConverter.GetStandardValues()"/>
        TypeConverter.StandardValuesCollection GetStandardValues();
    }

    /// <summary>
    /// The factory method to create component property in libraries that deal with UI directly.
    /// </summary>
    public interface IUnitPropertyDescriptorFactoryMethod
    {
        /// <summary>
        /// Creates the PropertyDescriptor object.
        /// </summary>
        /// <param name="property">The unit property.</param>
        System.ComponentModel.PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, System.Collections.Generic.List<Attribute> attributes = null);
    }
}
