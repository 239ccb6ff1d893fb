namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using DynamicData;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog;

    /// <summary>
    /// The same-object popup of the configuration dialogs: the checkable camera list of
    /// SameCameraCollectionDialog, filled from a stream of tree node changes. Each change set holds
    /// the children of the node named Parent; the set with no known parent holds the top node.
    /// </summary>
    public class SameObjectCollectionControl : SameCameraCollectionDialog, ISameObjectCollectionControl
    {
        private readonly Dictionary<string, TreeNode> _nodes = new Dictionary<string, TreeNode>();
        private TreeNode _root;
        private IDisposable _binding;

        public IEnumerable<string> SelectedItems => SelectedNodes.Select(node => node.Name);

        public void Bind(IObservable<TreeNodeChangeSet> dataSource)
        {
            Unbind();
            _binding = dataSource.Subscribe(changes => this.AsyncMarshalToUIThreadIfRequired(() => apply(changes)));
        }

        public void Unbind()
        {
            _binding?.Dispose();
            _binding = null;
            _nodes.Clear();
            _root = null;
            Clear();
        }

        private void apply(TreeNodeChangeSet changes)
        {
            TreeNodeCollection collection = null;
            if (changes.Parent != null && _nodes.TryGetValue(changes.Parent, out var parent))
                collection = parent.Nodes;
            else if (_root != null && changes.Any(change => change.Reason == ChangeReason.Add))
                return;

            foreach (var change in changes)
            {
                switch (change.Reason)
                {
                    case ChangeReason.Add:
                        _nodes[change.Key] = change.Current;
                        if (collection != null)
                            collection.Add(change.Current);
                        else
                            _root = change.Current;
                        break;
                    case ChangeReason.Update:
                        if (_nodes.TryGetValue(change.Key, out var updated))
                        {
                            updated.Text = change.Current.Text;
                            updated.Tag = change.Current.Tag;
                        }
                        break;
                    case ChangeReason.Remove:
                        if (_nodes.TryGetValue(change.Key, out var removed))
                        {
                            removed.Remove();
                            _nodes.Remove(change.Key);
                        }
                        break;
                }
            }

            if (collection != null && changes.SortedItems != null)
            {
                var index = 0;
                foreach (var item in changes.SortedItems)
                {
                    if (!_nodes.TryGetValue(item.Key, out var node) || !collection.Contains(node))
                        continue;
                    if (collection.IndexOf(node) != index)
                    {
                        collection.Remove(node);
                        collection.Insert(index, node);
                    }
                    index++;
                }
            }

            if (_root != null)
                Initialize(_root);
        }
    }
}
