/*
 * Customizes a unit's property grid. Image and video directory properties get folder-browser
 * attributes, and the watermark image gets a remote file browser limited to watermark image
 * extensions. Every property's attribute list also passes through an authorization property
 * sorter. Validate sets an error on an image or video directory value that is not a rooted path,
 * and clears the error otherwise.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class ExportAgentUnitExtender : FileSystemExtender, IPropertySorter, IAttributesCreator, IPropertyValidator
    {
        /// <summary>
        /// The filter description and expression are built once per type from the watermark
        /// extension list and reused for every watermark browser attribute.
        /// </summary>
        private static readonly string _watermarkFilesFilterDescription
            = FileFilterHelper.GetFilterDescription(new Dictionary<string, string[]> {
                { StringResources.FilterName_ImageFile, FileSystemConsts.WATERMARK_FILE_EXTENSIONS }
            });
        private static readonly string _watermarkFilesFilterExpression
            = FileFilterHelper.FileBrowserFilterExpression(FileSystemConsts.WATERMARK_FILE_EXTENSIONS);

        private readonly AuthorizationPropertySorter _propertySorter;

        public ExportAgentUnitExtender(IUnitTypeDescriptor unit) : base(unit)
        {
            _propertySorter = new AuthorizationPropertySorter();
        }

        /// <summary>
        /// Browser attributes are appended before the sorter runs, so for directory and watermark
        /// properties the sorter receives them too. Any other name reaches the sorter with the list
        /// unchanged.
        /// </summary>
        public void AddAttributes(string propertyName, List<Attribute> attributes)
        {
            if (propertyName == PropertyName.ImageDirectory
                || propertyName == PropertyName.VideoDirectory)
            {
                attributes.AddRange(CreateFolderBrowserAttributes());
            }
            else if (propertyName == PropertyName.WatermarkImage)
            {
                attributes.AddRange(CreateRemoteFileBrowserAttributes(_watermarkFilesFilterDescription, _watermarkFilesFilterExpression));
            }
            _propertySorter.AddAttributes(propertyName, attributes);
        }

        public void Validate(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs args)
        {
            if (args.PropertyName == PropertyName.VideoDirectory
                || args.PropertyName == PropertyName.ImageDirectory)
            {
                // A value that is not a string becomes null here. Path.IsPathRooted returns false
                // for null or empty input, so such a value is flagged. For example, on Windows
                // "C:\Images" passes and "Images" fails.
                var propertyValue = args.Value as string;
                if (!Path.IsPathRooted(propertyValue))
                {
                    args.PropertyDescriptor.SetError(string.Format(StringResources.Global_IncorrectFilePath, propertyValue), propertyValue);
                    // Returning here skips ResetError, so the error just set stays on the
                    // descriptor.
                    return;
                }
                args.PropertyDescriptor.ResetError();
            }
        }
    }
}
