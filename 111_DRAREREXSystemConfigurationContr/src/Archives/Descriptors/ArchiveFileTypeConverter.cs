/*
 * Converts an archive file type value to and from display text for a drop-down editor, and decides
 * which choices that drop-down offers. GetStandardValues reads a RemoteFilePermissionAttribute
 * from the edited property's descriptor and builds the list from it. Unknown is always in the
 * list, File is added when the resource can contain files, and Partition is added when its
 * permissions are writable. ConvertTo turns each value into a localized string, with Unknown shown
 * as an empty string. ConvertFrom reverses that by comparing against the same resource strings, so
 * the two methods must stay in step for values to round-trip.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.BusinessLayer.Utility;
using ArchiveFileType = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.ArchiveFileType;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    /// <summary><see cref="ArchiveFileTypePropertyDescriptor"/> converter to work with <see cref="ArchiveFileType"/> value.</summary>
    public class ArchiveFileTypeConverter : StringConverter
    {
        /// <summary>
        /// Turning standard values on makes the editor show a list of choices instead of a plain
        /// text box.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive means the user can only pick from the list returned by GetStandardValues and
        /// cannot type any other text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The context and its PropertyDescriptor are used without a null check, so this
            // converter only works when called with a context whose descriptor may carry the
            // permission attribute.
            var remoteFilePermissionAttribute = context.PropertyDescriptor.Attributes[typeof(RemoteFilePermissionAttribute)] as RemoteFilePermissionAttribute;
            var archiveFileTypesValues = new ArrayList();
            // Unknown goes in before any permission check, so the list is never empty; ConvertTo
            // displays it as an empty string.
            archiveFileTypesValues.Add(ArchiveFileType.Unknown);//see http://office.microsoft.com/en-us/windows-help/create-drop-down-lists-by-using-the-datagridviewcomboboxcolumn-HA010180264.aspx "One way to handle this issue is to set the UseColumnTextForButtonValue property to true. You can also handle the DataError event."
            if (remoteFilePermissionAttribute != null)
            {
                Log.Debug("[ArchiveFileTypeConverter]: GetStandardValues - Volume '{0}' has access permission '{1}'.", remoteFilePermissionAttribute.Volume, remoteFilePermissionAttribute.Permissions);
                // For example, a volume that can contain files and has writable permissions gives
                // Unknown, File and Partition, while a read-only volume that cannot contain files
                // gives only Unknown.
                if (remoteFilePermissionAttribute.CanContainFiles)//is added in root folder (Disk F:\ - stopped state)
                {//Resource can contain the file system elements in regard to FTP specification or non-assigned network disc
                    archiveFileTypesValues.Add(ArchiveFileType.File);
                }
                if (remoteFilePermissionAttribute.Permissions.IsWritable())
                {//assigned network disc with adding permission
                    archiveFileTypesValues.Add(ArchiveFileType.Partition);
                }
            }
            else
            {
                // At this point the list built so far holds only Unknown.
                Guard.LogAndFail("[TemplateArchiveFileTypeConverter]: GetStandardValues - RemoteFilePermissionAttribute not exist in attributes collection.");
            }
            return new StandardValuesCollection(archiveFileTypesValues);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only string output is accepted, which matches the display text that ConvertTo
            // produces.
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Anything that is not an ArchiveFileType is handed to the StringConverter base.
            if (value is ArchiveFileType == false)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            var fileType = (ArchiveFileType)value;
            switch (fileType)
            {
                case ArchiveFileType.File:
                    // This resource string must be the same one that ConvertFrom compares against,
                    // or File would not convert back.
                    return StringResources.ArchiveTypeDescriptor_PartitionTypeProperty_File;
                case ArchiveFileType.Unknown:
                    return string.Empty;
                case ArchiveFileType.Partition:
                    return StringResources.ArchiveTypeDescriptor_PartitionTypeProperty_Partition;
                default:
                    // Reached only for enum values that have no case above.
                    Guard.ThrowValueNotSupported(fileType, "fileType");
                    break;
            }
            return value;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Input that is not a string falls through to the base converter.
            var strValue = value as string;
            if (strValue == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            // String == compares with exact ordinal matching, so the localized File text maps to
            // File, but the same text in a different case is not matched here.
            if (strValue == StringResources.ArchiveTypeDescriptor_PartitionTypeProperty_File)
            {
                return ArchiveFileType.File;
            }
            if (strValue == StringResources.ArchiveTypeDescriptor_PartitionTypeProperty_Partition)
            {
                return ArchiveFileType.Partition;
            }
            // An empty string maps back to Unknown, mirroring how ConvertTo displays it.
            if (strValue == string.Empty)
            {
                return ArchiveFileType.Unknown;
            }
            // Any other text is passed to the base StringConverter.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
