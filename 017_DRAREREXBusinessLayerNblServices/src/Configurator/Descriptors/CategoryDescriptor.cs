/*
 * Builds a UI category descriptor from a configuration category. The display name has its ordering
 * format removed, and the collapse flag is read from the category's metadata attributes.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using System.Linq;
using static Norvivio.Bl.Config.PropertyCategoryDescriptor.Types;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class CategoryDescriptor : ICategoryDescriptor
    {
        public CategoryDescriptor(Category sourceCategory)
        {
            Name = Framework.UI.Utility.PropertyGridCustomization.CategoryManager.RemoveOrderFormat(sourceCategory.Name);
            var collapseAttribute = sourceCategory.RepositoryMetaInformation?.Attributes?.
                                                   FirstOrDefault(a => (Framework.UI.Utility.PropertyName)a.Name == Framework.UI.Utility.PropertyName.Collapse);
            // A missing attribute, a null value or non-boolean text all give false, so the
            // category collapses only when the value parses as true.
            CollapsedByDefault = bool.TryParse(collapseAttribute?.Value?.ToString(), out var result) && result;
        }
        public string Name { get; set; }

        public bool CollapsedByDefault { get; set; }
    }
}
