/*
 * Adds file-browser editing to settings properties marked with ValueFilePathAttribute. For such a
 * property it returns three attributes: a FileSystemAttribute carrying the host's file system, a
 * filter attribute built from the description and the filter expressions, and an EditorAttribute
 * that selects FileBrowserEditor. Any other property gets an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class FileBrowserAttributeCreator: AdditionalAttributesCreator
    {
        private readonly string _filterDescription;
        private readonly string[] _filterExpressions;
        private readonly IHost _host;

        public FileBrowserAttributeCreator(string filterDescription, string[] filterExpressions, IHost host)
        {
            _filterDescription = filterDescription;
            _filterExpressions = filterExpressions;
            _host = host;
        }

        public override IList<Attribute> CreateAttributesTo(ISettingsProperty property)
        {
            IList<Attribute> additionalAttributes = new List<Attribute>();
            // The host is read only inside this branch, so its FileSystem is needed only when a
            // marked property is described.
            if (property.Attributes.GetCustomAttribute(typeof(ValueFilePathAttribute)) != null)
            {
                additionalAttributes.AddRange(new Attribute[]
                                            {
                                                new FileSystemAttribute(_host.FileSystem),
                                                new Archives.Descriptors.FileBrowserFilterAttribute(_filterDescription, FileFilterHelper.FileBrowserFilterExpression(_filterExpressions)), 
                                                new EditorAttribute(typeof (FileBrowserEditor), typeof(UITypeEditor))
                                            });
            }
            
            // The list is never null; it is empty for unmarked properties.
            return additionalAttributes;
        }
    }
}
