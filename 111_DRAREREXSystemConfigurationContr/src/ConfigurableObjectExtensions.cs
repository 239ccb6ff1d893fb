namespace DRAREREX.System.Configuration.Controllers
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

    /// <summary>
    /// The tree lookups under the names the tabs' controllers call them: a node by Guid, the node of a business
    /// object, and the nodes of one type (null or empty when there are none).
    /// </summary>
    public static class ConfigurableObjectExtensions
    {
        public static IConfigurableObject TryToGetItemBy(this IConfigurableObject node, Guid guid)
        {
            return node.GetItemByGuid(guid);
        }

        public static IConfigurableObject TryToGetItemBy(this IConfigurableObject node, object businessObject)
        {
            return businessObject == null
                ? null
                : node.GetAllItemCollection().FirstOrDefault(item => Equals(item.BusinessObject, businessObject));
        }

        public static IEnumerable<IConfigurableObject> TryToGetItemCollectionBy(this IConfigurableObject node, DisplayableObjectType type)
        {
            return node.GetItemCollectionBy(type);
        }
    }
}
