using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Builds the tree of access-control components the macro editor's ACFA views pick from
    /// (MacroDataSource.AcfaTreeBuilder): one label node per server, under it the server's top-level
    /// components and their children. Each component is selectable and carries its name.
    /// </summary>
    public class AcfaComponentTreeBuilder
    {
        private readonly IRootContainer _root;

        public AcfaComponentTreeBuilder(IRootContainer root)
        {
            _root = root;
        }

        public async Task<IEnumerable<IItem>> LoadAcfaItemsAsync(CancellationToken token = default)
        {
            var acfaComponents = await _root.DomainComponentCollections.SearchAcfaComponentsAsync(false, false, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            var indexes = AcfaHelper.BuildAcfaIndexes(acfaComponents);

            var items = new List<IItem>();
            foreach (var nodeName in indexes.NodeNames)
            {
                var nodeItem = new TreeItemDescription { Text = nodeName };
                addComponents(nodeItem, string.Empty, nodeName, indexes);
                if (nodeItem.Items.Any())
                    items.Add(nodeItem);
            }

            return items;
        }

        /// <summary>
        /// An empty parent name stands for the server's top-level components.
        /// </summary>
        private static void addComponents(TreeItemDescription parent, string parentName, string nodeName, AcfaHelper.AcfaIndexes indexes)
        {
            if (!indexes.ChildrenByParent.TryGetValue(parentName, out var children))
                return;

            foreach (var component in children.Where(x => x.NodeName == nodeName))
            {
                var item = new TreeItemDescription
                {
                    Text = component.DisplayIdWithName,
                    Data = component.Name,
                    IsSelectable = true,
                    Checkable = true
                };
                addComponents(item, component.Name, nodeName, indexes);
                parent.Items.Add(item);
            }
        }
    }
}
