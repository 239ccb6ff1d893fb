/*
 * Adds a file-browser picker to the POS template file property of a text event source unit. The
 * filter description is built once per type, and each instance delegates attribute creation to a
 * FileBrowserAttributeCreator.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class TextEventSourceUnitExtender : IAttributesCreator, IObjectDescriptorExtender
    {
        private static readonly string _supportedFilesFilterDescription;
        private readonly FileBrowserAttributeCreator _fileBrowserAttributeCreator;

        static TextEventSourceUnitExtender()
        {
            // This is the shared description for two filters, POS parser files with the "prl"
            // extension and XML parser files with the "txt" extension.
            var filter = new Dictionary<string, string[]>
            {
                { StringResources.FilterName_PosFilesParser, new[] { "prl" } },
                { StringResources.FilterName_XmlFilesParser, new[] { "txt" } }
            };

            _supportedFilesFilterDescription = FileFilterHelper.GetFilterDescription(filter);
        }

        public TextEventSourceUnitExtender(IUnitTypeDescriptor unit)
        {
            // The extension list passed here must match the extensions in the static description,
            // or the dialog's label and its filter will disagree.
            _fileBrowserAttributeCreator = new FileBrowserAttributeCreator(
                unit,
                PropertyName.PosTemplateFileName,
                _supportedFilesFilterDescription,
                new[] { "prl", "txt" });
        }

        /// <summary>
        /// Other property names are passed to the creator too, but it only adds attributes for
        /// PosTemplateFileName.
        /// </summary>
        public void AddAttributes(string propertyName, List<global::System.Attribute> attributes)
        {
            _fileBrowserAttributeCreator.AddAttributes(propertyName, attributes);
        }
    }
}
