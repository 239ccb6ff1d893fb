using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DynamicData;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    /// <summary>
    /// Builds the configuration tree from the change sets of IRootConfigurableObject.Connect: each
    /// set holds the children of the node whose object has ParentId (Guid.Empty: the tree's roots).
    /// Nodes follow their object's name, images and state; the sorted order of a set is kept.
    /// </summary>
    public class TreeNodeComposer
    {
        private readonly ObjectiveTreeView<IDisplayableObject> _treeView;
        private readonly Dictionary<Guid, ObjectiveNode<IDisplayableObject>> _nodes = new Dictionary<Guid, ObjectiveNode<IDisplayableObject>>();

        public event EventHandler NodesUpdated;

        public TreeNodeComposer(ObjectiveTreeView<IDisplayableObject> treeView)
        {
            _treeView = treeView;
        }

        public void Compose(IDisplayableObjectChangeSet changes)
        {
            // The change sets come from a pool thread.
            _treeView.AsyncMarshalToUIThreadIfRequired(() => compose(changes));
        }

        public void Cleanup()
        {
            foreach (var node in _nodes.Values)
                node.Dispose();
            _nodes.Clear();
        }

        private void compose(IDisplayableObjectChangeSet changes)
        {
            ObjectiveNode<IDisplayableObject> parent = null;
            if (changes.ParentId != Guid.Empty && !_nodes.TryGetValue(changes.ParentId, out parent))
                return;

            var collection = parent != null ? parent.Nodes : _treeView.Nodes;

            _treeView.BeginUpdate();
            try
            {
                foreach (var change in changes)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                            if (!_nodes.ContainsKey(change.Key))
                                collection.Add(createNode(change.Current));
                            break;
                        case ChangeReason.Remove:
                            if (_nodes.TryGetValue(change.Key, out var removed))
                            {
                                removed.Remove();
                                forget(removed);
                            }
                            break;
                        default:
                            if (_nodes.TryGetValue(change.Key, out var updated))
                                updateNode(updated);
                            break;
                    }
                }

                if (changes.SortedItems != null)
                    sort(collection, changes.SortedItems.Select(item => item.Key).ToList());

                foreach (var node in collection.OfType<ObjectiveNode<IDisplayableObject>>())
                {
                    if (node.Tag != null && node.Tag.IsExpanded && !node.IsExpanded && node.Nodes.Count > 0)
                        node.Expand();
                }
            }
            finally
            {
                _treeView.EndUpdate();
            }

            NodesUpdated?.Invoke(this, EventArgs.Empty);
        }

        private ObjectiveNode<IDisplayableObject> createNode(IDisplayableObject displayableObject)
        {
            var node = new ObjectiveNode<IDisplayableObject>(displayableObject.FullDisplayName, -1, -1, false, true,
                () => new TreeNode { Name = "LOADING_NODE" })
            {
                Tag = displayableObject
            };
            updateNode(node);
            _nodes[displayableObject.Guid] = node;

            PropertyChangedEventHandler handler = (s, e) => _treeView.AsyncMarshalToUIThreadIfRequired(() => updateNode(node));
            displayableObject.PropertyChanged += handler;
            node.AddSubscription(System.Reactive.Disposables.Disposable.Create(() => displayableObject.PropertyChanged -= handler));
            return node;
        }

        private static void updateNode(ObjectiveNode<IDisplayableObject> node)
        {
            var displayableObject = node.Tag;
            if (displayableObject == null)
                return;

            node.Text = displayableObject.FullDisplayName;
            var imageKey = node.TreeView?.ImageList != null && !node.TreeView.ImageList.Images.ContainsKey(displayableObject.ImageKey)
                ? displayableObject.DefaultImageKey
                : displayableObject.ImageKey;
            if (node.ImageKey != imageKey)
            {
                node.ImageKey = imageKey;
                node.SelectedImageKey = imageKey;
            }
            node.StateImageKey = displayableObject.StateImageKey;
        }

        private void forget(ObjectiveNode<IDisplayableObject> node)
        {
            foreach (var child in node.ObjectiveNodes.ToList())
                forget(child);
            if (node.Tag != null)
                _nodes.Remove(node.Tag.Guid);
            node.Dispose();
        }

        private void sort(TreeNodeCollection collection, IList<Guid> order)
        {
            var index = 0;
            foreach (var key in order)
            {
                if (!_nodes.TryGetValue(key, out var node) || !collection.Contains(node))
                    continue;
                if (collection.IndexOf(node) != index)
                {
                    collection.Remove(node);
                    collection.Insert(index, node);
                }
                index++;
            }
        }
    }
}
