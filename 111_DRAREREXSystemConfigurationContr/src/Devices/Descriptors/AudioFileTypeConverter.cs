/*
 * Displays a RemoteFile value in a property grid as the name returned by its GetName method.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class AudioFileTypeConverter : StringConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
                                         Type destinationType)
        {
            // Values that are not RemoteFile, including null, go through the standard
            // StringConverter conversion.
            var file = value as RemoteFile;
            if (file == null)
                return base.ConvertTo(context, culture, value, destinationType);

            return file.GetName();
        }
    }
}
