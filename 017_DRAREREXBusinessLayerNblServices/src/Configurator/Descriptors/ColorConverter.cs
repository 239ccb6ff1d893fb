/*
 * Type converter that turns a Norvivio.Bl.Primitive.Color into other forms by casting it to
 * System.Drawing.Color and delegating to one shared framework ColorConverter.
 */
using System;
using System.ComponentModel;
using Color = System.Drawing.Color;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class ColorConverter : TypeConverter
	{
		private static readonly global::System.Drawing.ColorConverter _baseConverter = new ();

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// InstanceDescriptor is accepted in addition to whatever the base TypeConverter
			// allows, so design-time serialization can request it.
			return (destinationType == typeof(global::System.ComponentModel.Design.Serialization.InstanceDescriptor)) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null) throw new ArgumentNullException(nameof(destinationType));
			Color color = (Color)(value as Norvivio.Bl.Primitive.Color);
			return _baseConverter.ConvertTo(context, culture, color, destinationType);
		}
	}
}
