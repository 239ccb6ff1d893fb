/*
 * A multi-selection tree view in which each node's Tag carries a domain object of type T. Callers
 * find, select, rename, add, remove and restyle nodes by that object instead of by node. The
 * searches descend recursively through child nodes. The object searches compare tags with Equals,
 * but UpdateNodesStatus compares them by reference. Status updates set a node's image, state image
 * and text colour, and the selected image always follows the normal image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.WinFormControls.TreeViewControl;
using System.Drawing;


namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    public class ObjectiveTreeView<T> : MultiSelectionTreeView
        where T : class
    {
        public T SelectedObject
        {
            // Gives null when nothing is selected or when the selected node's Tag is not a T.
            get { return GetObjectByNode(SelectedNode); }
        }

        public IEnumerable<T> SelectedObjects 
        {
            get
            {
                // In single-select mode this is a one-item list, and the item can be null if the
                // tag is not a T. In multi-select mode it is a lazy projection of SelectedNodes
                // that gives null for tags that are not T.
                if (!MultiSelect)
                {
                    if (SelectedNode == null)
                        return null;
                    else
                        return new List<T>(new T[] { SelectedObject });
                }
                else
                {
                    if (SelectedNodes == null)
                        return null;
                    else
                        return SelectedNodes.Select(node => node.Tag as T);
                }
            }                
        }

        /// <summary>
        /// Counts only top-level nodes, not their descendants.
        /// </summary>
        public int CountOfNodes { get { return base.Nodes.Count; } }

        public IEnumerable<ObjectiveNode<T>> ObjectiveNodes
        {
            get
            {
                // Only top-level nodes that are ObjectiveNode<T> are returned; other TreeNode
                // types are skipped.
                return base.Nodes.OfType<ObjectiveNode<T>>();
            }
        }

        #region Public methods

        public virtual void ChangeTextOfSelectedNode(string newText)
        {
            // Null or empty text is rejected even when no node is selected.
            Guard.ArgumentNotNullOrEmpty(newText, "newNodeName");

            if (SelectedNode != null)
            {
                SelectedNode.Text = newText;
            }
        }

        public void ChangeTextOfNodeWhichContains(object nodeTag, string newText)
        {
            Guard.ArgumentNotNull(nodeTag, "nodeTag");

            // Renames every node at any depth whose Tag equals nodeTag, not only the first.
            foreach (var node in GetNodesBy(nodeTag))
            {
                node.Text = newText;
            }
        }

        public void SelectFirstNode()
        {
            // With no ObjectiveNode<T> at the top level, this sets the selection to null.
            SelectedNode = ObjectiveNodes.FirstOrDefault();
        }

        public T GetObjectByNode(TreeNode node)
        {
            if (node == null)
                return null;

            return node.Tag as T;
        }

        public void UpdateStateOfSelectedNode()
        {
            if (SelectedObject != null)
            {
                // A node gets an image from the image list only if the list has a key equal to the
                // node's Name; otherwise it keeps its current ImageIndex.
                if (ImageList.Images.ContainsKey(SelectedNode.Name))
                {
                    SelectedNode.ImageIndex = ImageList.Images.IndexOfKey(SelectedNode.Name);
                }
                SelectedNode.SelectedImageIndex = SelectedNode.ImageIndex;
            }
        }

        public void SelectNodeBy(object nodeTag)
        {
            // Clearing first keeps the old multi-selection from staying next to the new node.
            if (MultiSelect)
                ClearSelectedNodes();

            var nodes = GetNodesBy(nodeTag);
            // Picks the first match in post-order, so a matching child comes before its matching
            // parent. With no match the selection becomes null.
            SelectedNode = nodes.FirstOrDefault();
        }

        public void UpdateNodeStatus(object nodeTag, int imageIndex, string stateImageKey, bool isStarted)
        {
            UpdateNodesStatus(ObjectiveNodes, nodeTag, imageIndex, stateImageKey, isStarted);
        }

        public void UpdateNodeStatus(ObjectiveNode<T> node, int imageIndex, string stateImageKey, bool isStarted)
        {
            updateNodeStatus(node, imageIndex, stateImageKey, isStarted);
        }

        public void ClearNodes()
        {
            base.Nodes.Clear();
        }

        public void AddNode(ObjectiveNode<T> data, object parent = null)
        {
            // With no parent the node becomes a top-level node.
            if (parent == null)
            {
                base.Nodes.Add(data);
            }
            else
            {
                // The parent is found by Equals on the Tag, in pre-order. If no node carries that
                // parent object, data is not added and no error is raised.
                var parentNode = getTreeNodeBy(parent, base.Nodes);
                if (parentNode != null)
                {
                    parentNode.Nodes.Add(data);
                }
            }
        }

        public object RemoveNode(object containsObject)
        {
            foreach (var node in GetNodesBy(containsObject))
            {
                // The previous visible node is read before removal, and its tag is returned so the
                // caller can select a neighbour. Only the first match is handled.
                TreeNode prevNode = node.PrevVisibleNode;
                base.Nodes.Remove(node);
                return prevNode != null ? prevNode.Tag : null;
            }

            return null;
        }

        public IEnumerable<ObjectiveNode<T>> GetNodesBy(object containsObject)
        {
            return getNodesBy(containsObject, ObjectiveNodes);
        }

        public IEnumerable<TreeNode> GetNodesBy(string nodeName)
        {
            // Unlike the object search, this matches node Name and visits every TreeNode type.
            return getNodesBy(nodeName, base.Nodes);
        }

        /// <summary>
        /// Yields children before their parent: for a root A with a child B, both named "x", it
        /// yields B and then A.
        /// </summary>
        private static IEnumerable<TreeNode> getNodesBy(string name, TreeNodeCollection nodes)
        {
            foreach(TreeNode node in nodes)
            {
                foreach (var childNode in getNodesBy(name, node.Nodes))
                {
                    yield return childNode;
                }

                if (node.Name == name)
                    yield return node;
            }
        }

        /// <summary>
        /// Возвращает индекс изображения по ключу
        /// </summary>
        /// <param name="defaultKey">Ключ изображения по умолчанию (если изображения по ключу нет)</param>
        public int GetImageIndex(string key, string defaultKey)
        {
            // Falls back from key to defaultKey, and then to the tree's own ImageIndex when
            // neither key is in the image list.
            if (ImageList.Images.ContainsKey(key))
            {
                return ImageList.Images.IndexOfKey(key);
            }
            else if (ImageList.Images.ContainsKey(defaultKey))
            {
                return ImageList.Images.IndexOfKey(defaultKey);
            }
            else
                return ImageIndex;
        }

        #endregion Public methods

        #region Private methods

        private static void updateNodeImages(TreeNode node, int imageIndex, string stateImageKey)
        {
            node.ImageIndex = imageIndex;
            node.StateImageKey = stateImageKey;
            // Setting the selected image to the same index stops the icon from changing when the
            // node is selected.
            node.SelectedImageIndex = node.ImageIndex;
        }

        public void UpdateNodesStatus(IEnumerable<ObjectiveNode<T>> nodes, object nodeTag, int imageIndex, string stateImageKey, bool isStarted)
        {
            foreach (var node in nodes)
            {
                // Tags are compared by reference here, so an equal but different object will not
                // match.
                if (node.Tag == nodeTag)
                {
                    updateNodeStatus(node, imageIndex, stateImageKey, isStarted);
                }

                if (node.Nodes != null)
                {
                    // Searches on below a match too, so nested nodes with the same tag are all
                    // updated.
                    UpdateNodesStatus(node.ObjectiveNodes, nodeTag, imageIndex, stateImageKey, isStarted);
                }
            }
        }

        private static void updateNodeStatus(ObjectiveNode<T> node, int imageIndex, string stateImageKey, bool isStarted)
        {
            updateNodeImages(node, imageIndex, stateImageKey);
            // Black marks a started item and gray marks a stopped one.
            node.ForeColor = isStarted ? Color.Black : Color.Gray;
        }

        private static IEnumerable<ObjectiveNode<T>> getNodesBy(object nodeTag, IEnumerable<ObjectiveNode<T>> nodes)
        {
            foreach (var node in nodes)
            {
                foreach (var childNode in getNodesBy(nodeTag, node.ObjectiveNodes))
                {
                    yield return childNode;
                }

                // Nodes with a null Tag never match, even when nodeTag is null.
                if ((node.Tag != null) && (node.Tag.Equals(nodeTag)))
                    yield return node;
            }
        }

        /// <summary>
        /// Pre-order search that returns the first node whose Tag equals nodeTag. A parent is
        /// checked before its children, and null is returned when nothing matches.
        /// </summary>
        private static TreeNode getTreeNodeBy(object nodeTag, TreeNodeCollection nodes)
        {
            TreeNode needNode = null;
            foreach (TreeNode node in nodes)
            {
                if ((node.Tag != null) && (node.Tag.Equals(nodeTag)))
                    return node;
                else
                {
                    needNode = getTreeNodeBy(nodeTag, node.Nodes);
                    if (needNode != null)
                        return needNode;
                }
            }

            return needNode;
        }

        #endregion Private methods
    }
}
