using global::System;
using global::System.ComponentModel;
using global::System.Drawing;
using global::System.Globalization;

namespace DRAREREX.System.Configuration.Controllers.General.Descriptors
{
    /// <summary>
    /// Shows a PointF in the property grid as "X; Y" (the culture's list separator) with X and Y expandable beneath,
    /// as System.Drawing's PointConverter does for Point (MapProviderTypeDescriptor's default centre).
    /// </summary>
    public class PointFConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string text))
                return base.ConvertFrom(context, culture, value);

            culture = culture ?? CultureInfo.CurrentCulture;
            var parts = text.Split(culture.TextInfo.ListSeparator[0]);
            if (parts.Length != 2)
                throw new ArgumentException(text);

            return new PointF(float.Parse(parts[0].Trim(), culture), float.Parse(parts[1].Trim(), culture));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is PointF point)
            {
                culture = culture ?? CultureInfo.CurrentCulture;
                return point.X.ToString(culture) + culture.TextInfo.ListSeparator + " " + point.Y.ToString(culture);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object CreateInstance(ITypeDescriptorContext context, global::System.Collections.IDictionary propertyValues)
        {
            return new PointF((float)propertyValues["X"], (float)propertyValues["Y"]);
        }
    }
}
