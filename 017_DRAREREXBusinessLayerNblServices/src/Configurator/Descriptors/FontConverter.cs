namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

using global::System;
using global::System.Collections;
using global::System.ComponentModel;
using global::System.ComponentModel.Design.Serialization;
using global::System.Globalization;
using global::System.Reflection;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

/// <summary>
/// Converts the fonts type to and from string.
/// </summary>
/// <seealso cref="System.ComponentModel.TypeConverter" />
public class FontConverter : TypeConverter
{
    /// <summary>
    /// Returns whether this converter can convert the object to the specified type, using the specified context.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="destinationType">A <see cref="T:System.Type"/> that represents the type you want to convert to.</param>
    /// <returns>
    /// true if this converter can perform the conversion; otherwise, false.
    /// </returns>
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        // InstanceDescriptor is supported on top of the base types so the value can be rebuilt
        // from its constructor.
        return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
    }

    /// <summary>
    /// Converts the given object to another type. The most common types to convert
    /// are to and from a string object. The default implementation will make a call
    /// to or if those conversions are supported.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
    /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
    /// <param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to.</param>
    /// <returns>
    /// An <see cref="T:System.Object"/> that represents the converted value.
    /// </returns>
    /// <exception cref="T:System.NotSupportedException">
    /// The conversion value cannot be performed.
    /// </exception>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        // A null target type is rejected before anything else, as the TypeConverter contract
        // requires.
        if (destinationType == null)
        {
            throw new ArgumentNullException(nameof(destinationType));
        }

        // Any value that is not this Font becomes null here, so string output is empty and
        // InstanceDescriptor output falls back to the base converter.
        var source = value as Font;

        if (destinationType == typeof(string))
        {
            if (source == null)
            {
                return "";
            }
            if (culture == null)
            {
                culture = CultureInfo.CurrentCulture;
            }
            // The separator follows the culture, for example ", " under en-US or "; " under
            // cultures whose list separator is a semicolon.
            var separator = culture.TextInfo.ListSeparator + " ";
            var color = (global::System.Drawing.Color)source.Color;
            var drawingFont = (global::System.Drawing.Font)source;
            var fontConverter = new global::System.Drawing.FontConverter();
            // The font part of the text comes from the standard drawing font converter, so its
            // format is whatever that converter produces.
            var strFont = fontConverter.ConvertTo(context, culture, drawingFont, destinationType);
            var colorConverter = new global::System.Drawing.ColorConverter();
            var strColor = colorConverter.ConvertTo(context, culture, color, destinationType);
            // The colour is appended after the font text as "color=" and the converted colour
            // name, for example "Courier New, 12pt, color=White".
            return $"{strFont}{separator}color={strColor}";
        }

        // A null value skips this branch and goes to the base converter.
        if ((destinationType == typeof(InstanceDescriptor)) && (source != null))
        {
            const int paramCount = 2;
            var arg = new object[paramCount];
            var args = new Type[paramCount];
            arg[0] = (global::System.Drawing.Font)source;
            args[0] = typeof(global::System.Drawing.Font);
            arg[1] = (global::System.Drawing.Color)source.Color;
            args[1] = typeof(global::System.Drawing.Color);
            // Looks up a Font constructor taking a drawing font and a drawing colour; without one
            // the base converter handles the request.
            MemberInfo member = typeof(Font).GetConstructor(args);
            if (member != null)
            {
                return new InstanceDescriptor(member, arg);
            }
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }

    /// <summary>
    /// Creates an instance of the type that this <see cref="T:System.ComponentModel.TypeConverter"/> is associated with, using the specified context, given a set of property values for the object.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="propertyValues">An <see cref="T:System.Collections.IDictionary"/> that represents a dictionary of new property values.</param>
    /// <returns>
    /// An <see cref="T:System.Object"/> representing the given <see cref="T:System.Collections.IDictionary"/>.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The <paramref name="propertyValues"/> is null.
    /// </exception>
    public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
    {
        // Called when the grid edits a sub-property; the "Color" and "Font" keys match the names
        // given to the two nested property descriptors.
        if (propertyValues == null)
        {
            throw new ArgumentNullException(nameof(propertyValues));
        }
        var color = propertyValues["Color"];
        // Both values are cast straight through, so a missing or wrongly typed entry throws
        // instead of falling back to a default.
        return new Font((global::System.Drawing.Font)propertyValues["Font"], (global::System.Drawing.Color)color);
    }

    /// <summary>
    /// Returns whether changing a value on this object requires a call to <see cref="M:System.ComponentModel.TypeConverter.CreateInstance(System.Collections.IDictionary)"/> to create a new value, using the specified context.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
    /// <returns>
    /// true if changing a property on this object requires a call to <see cref="M:System.ComponentModel.TypeConverter.CreateInstance(System.Collections.IDictionary)"/> to create a new value; otherwise, false.
    /// </returns>
    public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
    {
        // Required so that editing Color or Font builds a new value through CreateInstance.
        return true;
    }

    /// <summary>
    /// Gets a collection of properties for the type of array specified by the value parameter, using the specified context and attributes.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="value">An <see cref="T:System.Object"/> that specifies the type of array to get the properties for.</param>
    /// <param name="attributes">An array of type <see cref="T:System.Attribute"/> that is used as a filter.</param>
    /// <returns>
    /// A <see cref="T:System.ComponentModel.PropertyDescriptorCollection"/> with the properties that are exposed for this data type, or null if there are no properties.
    /// </returns>
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
        // The font value expands into two child rows in the grid, colour first and font second.
        return new PropertyDescriptorCollection(new PropertyDescriptor[]
        {
            new ColorPropertyDescriptor(),
            new FontPropertyDescriptor()
        });
    }

    /// <summary>
    /// Returns whether this object supports a standard set of values that can be picked from a list, using the specified context.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
    /// <returns>
    /// true if <see cref="M:System.ComponentModel.TypeConverter.GetStandardValues"/> should be called to find a common set of values the object supports; otherwise, false.
    /// </returns>
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
        // Reports that standard values are supported, yet no list of them is supplied here.
        return true;
    }

    /// <summary>
    /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="sourceType">A <see cref="T:System.Type"/> that represents the type you want to convert from.</param>
    /// <returns>
    /// true if this converter can perform the conversion; otherwise, false.
    /// </returns>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        // Any source type is accepted here, even though no ConvertFrom override is shown, so
        // parsing is left to the base converter.
        return true;
    }

    /// <summary>
    /// Returns whether this object supports properties, using the specified context.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
    /// <returns>
    /// true if <see cref="M:System.ComponentModel.TypeConverter.GetProperties()"/> should be called to find the properties of this object; otherwise, false.
    /// </returns>
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
        // Lets the grid call GetProperties and show the two child rows.
        return true;
    }

    /// <summary>
    /// Represents the color property descriptor.
    /// </summary>
    /// <seealso cref="System.ComponentModel.PropertyDescriptor" />
    private class ColorPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPropertyDescriptor" /> class.
        /// </summary>
        public ColorPropertyDescriptor()
            : base("Color", new Attribute[]
            {
                new LocalizableDisplayNameAttribute("PropertyName_TextColor")
            })
        {
        }

        /// <summary>
        /// Returns whether resetting an object changes its value.
        /// </summary>
        /// <param name="component">The component to test for reset capability.</param>
        /// <returns>
        /// true if resetting the component changes its value; otherwise, false.
        /// </returns>
        public override bool CanResetValue(object component)
        {
            // Reset is disabled, which matches the empty ResetValue body.
            return false;
        }

        /// <summary>
        /// Gets the current value of the property on a component.
        /// </summary>
        /// <param name="component">The component with the property for which to retrieve the value.</param>
        /// <returns>
        /// The value of a property for a given component.
        /// </returns>
        public override object GetValue(object component)
        {
            var font = component as Font;
            // The colour is returned as a drawing colour, which is the type the colour editor
            // expects; a non-Font component gives null.
            return font != null ? (object)(global::System.Drawing.Color)font.Color : null;
        }

        /// <summary>
        /// Resets the value for this property of the component to the default value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be reset to the default value.</param>
        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Gets an editor of the specified type.
        /// </summary>
        /// <param name="editorBaseType">The base type of the editor.</param>
        /// <returns>
        /// An instance of the requested editor type, or null if an editor cannot be found.
        /// </returns>
        public override object GetEditor(Type editorBaseType)
        {
            // The same colour editor is returned whatever editor base type is asked for.
            return new ColorTypeEditor();
        }

        /// <summary>
        /// Sets the value of the component to a different value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be set.</param>
        /// <param name="value">The new value.</param>
        public override void SetValue(object component, object value)
        {
            // The value is cast to a drawing colour without a check, so any other type throws; a
            // component that is not a Font is ignored.
            if (component is Font)
            {
                ((Font)component).Color = new Color((global::System.Drawing.Color)value);
            }
        }

        /// <summary>
        /// Determines a value indicating whether the value of this property needs to be persisted.
        /// </summary>
        /// <param name="component">The component with the property to be examined for persistence.</param>
        /// <returns>
        /// true if the property should be persisted; otherwise, false.
        /// </returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Never written as a separate value; the whole font is rebuilt through CreateInstance.
            return false;
        }

        /// <summary>
        /// When overridden in a derived class, gets the type of the component this property is bound to.
        /// </summary>
        /// <value>
        /// A <see cref="T:System.Type" /> that represents the type of component this property is bound to. When the <see cref="M:System.ComponentModel.PropertyDescriptor.GetValue(System.Object)" /> or <see cref="M:System.ComponentModel.PropertyDescriptor.SetValue(System.Object,System.Object)" /> methods are invoked, the object specified might be an instance of this type.
        /// </value>
        public override Type ComponentType
        {
            // The component type is this Font, not the drawing font.
            get { return typeof(Font); }
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether this property is read-only.
        /// </summary>
        /// <value>
        /// true if the property is read-only; otherwise, false.
        /// </value>
        public override bool IsReadOnly { get { return false; } }

        /// <summary>
        /// When overridden in a derived class, gets the type of the property.
        /// </summary>
        /// <value>
        /// A <see cref="T:System.Type" /> that represents the type of the property.
        /// </value>
        public override Type PropertyType { get { return typeof(global::System.Drawing.Color); } }
    }

    /// <summary>
    /// Represents the font property descriptor.
    /// </summary>
    /// <seealso cref="System.ComponentModel.PropertyDescriptor" />
    private class FontPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FontPropertyDescriptor" /> class.
        /// </summary>
        public FontPropertyDescriptor()
            : base("Font", new Attribute[]
            {
                new LocalizableDisplayNameAttribute("PropertyName_Font")
            })
        {
        }

        /// <summary>
        /// Returns whether resetting an object changes its value.
        /// </summary>
        /// <param name="component">The component to test for reset capability.</param>
        /// <returns>
        /// true if resetting the component changes its value; otherwise, false.
        /// </returns>
        public override bool CanResetValue(object component)
        {
            // Reset is disabled, which matches the empty ResetValue body.
            return false;
        }

        /// <summary>
        /// Gets the current value of the property on a component.
        /// </summary>
        /// <param name="component">The component with the property for which to retrieve the value.</param>
        /// <returns>
        /// The value of a property for a given component.
        /// </returns>
        public override object GetValue(object component)
        {
            var font = component as Font;
            // The component is converted to a drawing font for the grid's font editor; a non-Font
            // component gives null.
            return font != null ? (global::System.Drawing.Font)font : null;
        }

        /// <summary>
        /// Resets the value for this property of the component to the default value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be reset to the default value.</param>
        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Sets the value of the component to a different value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be set.</param>
        /// <param name="value">The new value.</param>
        public override void SetValue(object component, object value)
        {
            (component as Font)?.SetFontParameters((global::System.Drawing.Font)value);
        }

        /// <summary>
        /// Determines a value indicating whether the value of this property needs to be persisted.
        /// </summary>
        /// <param name="component">The component with the property to be examined for persistence.</param>
        /// <returns>
        /// true if the property should be persisted; otherwise, false.
        /// </returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Never written as a separate value; the whole font is rebuilt through CreateInstance.
            return false;
        }

        /// <summary>
        /// When overridden in a derived class, gets the type of the component this property is bound to.
        /// </summary>
        /// <value>
        /// A <see cref="T:System.Type" /> that represents the type of component this property is bound to. When the <see cref="M:System.ComponentModel.PropertyDescriptor.GetValue(System.Object)" /> or <see cref="M:System.ComponentModel.PropertyDescriptor.SetValue(System.Object,System.Object)" /> methods are invoked, the object specified might be an instance of this type.
        /// </value>
        public override Type ComponentType
        {
            // The component type is this Font, while PropertyType below is the drawing font.
            get { return typeof(Font); }
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether this property is read-only.
        /// </summary>
        /// <value>
        /// true if the property is read-only; otherwise, false.
        /// </value>
        public override bool IsReadOnly { get { return false; } }

        /// <summary>
        /// When overridden in a derived class, gets the type of the property.
        /// </summary>
        /// <value>
        /// A <see cref="T:System.Type" /> that represents the type of the property.
        /// </value>
        public override Type PropertyType { get { return typeof(global::System.Drawing.Font); } }
    }
}
