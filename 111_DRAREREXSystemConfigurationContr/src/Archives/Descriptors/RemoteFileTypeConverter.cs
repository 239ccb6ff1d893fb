/*
 * Converts a RemoteFile to its display name for the property grid, and any other value, including
 * null, to an empty string.
 */
using DRAREREX.BusinessLayer.Utility;
using System;
using System.ComponentModel;
using System.Globalization;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors{
	public class RemoteFileTypeConverter : TypeConverter
	{
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
			// Reports support only when the requested destination type is RemoteFile.
			return destinationType == typeof(RemoteFile);
    }

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			RemoteFile file = value as RemoteFile;
			if (file == null)
			{
				return string.Empty;
			}

			return file.GetName();
		}
	}
}
