using System;
using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.BusinessLayer.Security.Converters
{
    /// <summary>
    /// Converter of a folder's access row: the row holds the folder's descriptor and shows no value of its own; it
    /// expands into the folder's default camera, microphone, telemetry and ACFA rights.
    /// </summary>
    public class GroupFolderEntityPermissionConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return destinationType == typeof(string) ? string.Empty : base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
