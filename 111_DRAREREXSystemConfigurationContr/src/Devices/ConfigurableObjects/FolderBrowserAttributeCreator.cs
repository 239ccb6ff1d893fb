/*
 * Supplies extra property-grid attributes for a settings property. Properties marked with
 * ValueDirectoryPathAttribute get a folder browser editor bound to a file system, a filter and its
 * localized description. Every other property gets no extra attributes.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.LocalizableResources;
using System.ComponentModel;
using System.Drawing.Design;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class FolderBrowserAttributeCreator : AdditionalAttributesCreator
    {
        readonly IHost _host;
        //-----------------------------------------------------------------------------
        public FolderBrowserAttributeCreator(IHost host)
        {
            _host = host;
        }
        //-----------------------------------------------------------------------------
        public override IList<Attribute> CreateAttributesTo(Drarerex.Ngp.BusinessLayer.Configuration.ISettingsProperty property)
        {
            IList<Attribute> result = new List<Attribute>();
            // Attributes are added only when the marker attribute is present; otherwise an empty
            // list is returned, never null.
            if (null != property.Attributes.GetCustomAttribute(typeof(Drarerex.Ngp.BusinessLayer.Configuration.ValueDirectoryPathAttribute)))
            {
                // The file system is taken from the host given to the constructor.
                result.Add(new FileSystemAttribute(_host.FileSystem));
                result.Add(new FileBrowserFilterAttribute(StringResources.FolderBrowserAttributeCreator_FilterDescription, "^$"));
                result.Add(new EditorAttribute(typeof(FolderBrowserEditor), typeof(UITypeEditor)));
                return result;
            }
            return result;
        }
    }
}
