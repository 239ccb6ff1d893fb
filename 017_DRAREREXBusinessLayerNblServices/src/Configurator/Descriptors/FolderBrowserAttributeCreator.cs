/*
 * Adds folder-browser attributes only to the one property name given at construction and leaves
 * every other property's attribute list untouched.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class FolderBrowserAttributeCreator : FileSystemExtender, IAttributesCreator
    {
        /// <summary>
        /// This is the single property that an instance decorates.
        /// </summary>
        private readonly PropertyName _propertyName;

        public FolderBrowserAttributeCreator(IUnitTypeDescriptor unit, PropertyName propertyName) : base(unit)
        {
            _propertyName = propertyName;
        }

        public void AddAttributes(string propertyName, List<Attribute> attributes)
        {
            if (propertyName == _propertyName)
            {
                attributes.AddRange(CreateFolderBrowserAttributes());
            }
        }
    }
}
