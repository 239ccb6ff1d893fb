/*
 * Shows a RemoteFile as the string returned by its GetName; any other value goes to the ordinary
 * StringConverter.
 */
using System;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using global::System.Globalization;

    using DRAREREX.BusinessLayer.Utility;

    using garvito.ngp.BusinessLayer;

    public class RemoteFileTypeConverter : global::System.ComponentModel.StringConverter
    {
        public override object ConvertTo(global::System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var remoteFile = value as RemoteFile;
            if (remoteFile == null)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            return remoteFile.GetName();
        }
    }
}
