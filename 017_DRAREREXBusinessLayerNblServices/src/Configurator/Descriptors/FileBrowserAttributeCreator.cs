using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Used to creates file browser attributes to property.
    /// </summary>
    public sealed class FileBrowserAttributeCreator : FileSystemExtender, IAttributesCreator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileBrowserAttributeCreator"/> class.
        /// </summary>
        /// <param name="unit">The associated unit, can not be <see langword="null"/>.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="filterDescription">The description of filter to use in the file browser dialog.</param>
        /// <param name="extensions">The array of extensions to filter.</param>
        public FileBrowserAttributeCreator(
            IUnitTypeDescriptor unit,
            PropertyName propertyName,
            string filterDescription,
            string[] extensions)
            : this(unit, propertyName, filterDescription, FileFilterHelper.FileBrowserFilterExpression(extensions))
        {            
        }

        /// <summary>
        /// The public constructor turns the extension list into a filter expression before chaining
        /// here, so this overload always receives a ready expression.
        /// </summary>
        private FileBrowserAttributeCreator(IUnitTypeDescriptor unit, PropertyName propertyName, string filterDescription, string filterExpression)
            : base(unit)
        {
            FilterDescription = filterDescription;
            FilterExpression = filterExpression;
            PropertyName = propertyName;
        }

        /// <summary>
        /// Gets the filter description.
        /// </summary>
        /// <value>
        /// The filter description.
        /// </value>
        public string FilterDescription { get; }

        /// <summary>
        /// Gets the filter expression.
        /// </summary>
        /// <value>
        /// The filter expression.
        /// </value>
        public string FilterExpression { get; }

        /// <summary>
        /// Gets name of the property.
        /// </summary>
        /// <value>
        /// Name of the property.
        /// </value>
        public PropertyName PropertyName { get; }

        /// <summary>
        /// Adds FileBrowser attributes for the specified property name.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="attributes">The list of attributes.</param>
        public void AddAttributes(string propertyName, List<Attribute> attributes)
        {
            // The incoming name is converted to PropertyName so it can be compared with the
            // configured one; any other property leaves the list untouched.
            if ((PropertyName)propertyName == PropertyName)
            {
                // Attributes are appended, not replaced, so attributes added earlier by other
                // creators stay in the list.
                attributes.AddRange(CreateFileBrowserAttributes(FilterDescription, FilterExpression));
            }
        }
    }
}
