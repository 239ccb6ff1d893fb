using System;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors.Panomorph
{
    /// <summary>
    /// This class implements type conversion for <see cref="PanomorphViewType">PanomorphViewType</see> enumeration to string.
    /// </summary>
    public class ImmervisionViewTypeConvertor : TypeConverter
    {
        /// <summary>
        /// Gets or sets a value indicating whether the collection of standard values returned from <see cref="TypeConverter.GetStandardValues()"/> is an exclusive list of possible values, usings the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <returns>true if the collection returned from <see cref="TypeConverter.GetStandardValues()"/> is an exhaustive list of possible values; otherwise, false if other values are possible.</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Returning true limits a property grid to the listed values, so free text typed into
            // the field is not accepted as a view type.
            return true;
        }

        /// <summary>
        /// Determines if this object supports a standard set of values that can be picked from a list using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <returns>true if <see cref="TypeConverter.GetStandardValues()"/> should be called to find a common set of values the object supports; otherwise, false.</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the property grid show a drop-down list of view types instead
            // of a plain text box.
            return true;
        }

        /// <summary>
        /// Converts a given value object to the specified type by using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"></see>. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object"></see> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type"></see> to convert the value parameter to.</param>
        /// <returns>An <see cref="T:System.Object"></see> that represents the converted value.</returns>
        /// <exception cref="T:System.NotSupportedException">The conversion cannot be performed. </exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a boxed PanomorphViewType going to string gets localized text; every other
            // source or target type falls through to the base converter.
            if (destinationType == typeof(string) && value is PanomorphViewType)
            {
                switch ((PanomorphViewType) value)
                {
                    // The text shown follows the current UI resources, not the culture argument,
                    // so the same value can display differently per language.
                    case PanomorphViewType.PanomorphPtz:
                        return StringResources.Panomorph_ViewType_PTZ;
                    case PanomorphViewType.Perimeter:
                        return StringResources.Panomorph_ViewType_Perimeter;
                }
            }

            // A view type value not named in the switch also lands here, where the base converter
            // gives its plain name rather than localized text.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
