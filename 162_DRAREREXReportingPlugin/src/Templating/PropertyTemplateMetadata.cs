using System;
using System.Web.Mvc;

namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// Metadata of a report property edited through a template: besides the MVC metadata, the
    /// view-data key of its data and the property its values depend on.
    /// </summary>
    public class PropertyTemplateMetadata : DataAnnotationsModelMetadata
    {
        public PropertyTemplateMetadata(DataAnnotationsModelMetadataProvider provider, Type containerType, Func<object> modelAccessor, Type modelType, string propertyName)
            : base(provider, containerType, modelAccessor, modelType, propertyName, null)
        {
        }

        public string ViewDataKey { get; set; }

        public string DependOn { get; set; }

        /// <summary>
        /// The editor attribute the property carries (TreeViewAttribute, DropDownListViewAttribute, ...).
        /// </summary>
        public Attribute CustomAtribute { get; set; }
    }
}
