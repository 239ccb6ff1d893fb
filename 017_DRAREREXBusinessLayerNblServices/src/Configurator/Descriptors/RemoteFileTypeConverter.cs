/*
 * Shows a FileInfo value by its Name alone, whatever the destination type. Any other value, null
 * included, falls back to StringConverter's own conversion.
 */
using Norvivio.Bl.Config;
using System;
using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class RemoteFileTypeConverter : StringConverter
    {
        public override object ConvertTo(
            ITypeDescriptorContext? context,
            CultureInfo? culture,
            object? value,
            Type destinationType)
        {
            if (value is not FileInfo fileInfo)
                return base.ConvertTo(context, culture, value, destinationType);
            return fileInfo.Name;
        }
    }
}
