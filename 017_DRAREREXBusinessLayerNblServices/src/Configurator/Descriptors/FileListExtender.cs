using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Lets the named property take a file of the unit's node (e.g. a speaker's or an audio monitor's sound files),
    /// chosen in the remote file browser with the filter of the given kind.
    /// </summary>
    public sealed class FileListExtender : FileSystemExtender, IAttributesCreator
    {
        private readonly PropertyName _propertyName;
        private readonly FileBrowserFilterType _filterType;

        public FileListExtender(IUnitTypeDescriptor unit, PropertyName propertyName, FileBrowserFilterType filterType)
            : base(unit)
        {
            _propertyName = propertyName;
            _filterType = filterType;
        }

        public void AddAttributes(string propertyName, List<Attribute> attributes)
        {
            if ((PropertyName)propertyName == _propertyName)
            {
                attributes.AddRange(new Attribute[]
                {
                    CreateFileSystemAttribute(),
                    new ComputationalFileBrowserFilterAttribute(
                        _filterType == FileBrowserFilterType.Watermark ? StringResources.FilterName_ImageFile : StringResources.FilterName_AudioFile,
                        _filterType),
                    new EditorAttribute(typeof(RemoteFileBrowserEditor), typeof(UITypeEditor)),
                });
            }
        }
    }
}
