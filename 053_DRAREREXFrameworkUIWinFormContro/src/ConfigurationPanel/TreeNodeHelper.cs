/*
 * Routes tree edits and lookups to the right child collection. A null node means the TreeView's
 * root nodes. A VirtualTreeNode of IDisplayableObject is handled through its own members, and any
 * other node through its Nodes. The class also walks ancestors to load lazy virtual nodes before a
 * node is shown, and adds or removes a "loading" placeholder child. GetParent maps a
 * VirtualNodeContainer back to its Owner, so ancestor walks skip the container.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    public static class TreeNodeHelper
    {
        /// <summary>
        /// Every key, count and removal helper below goes through this method, so the
        /// null/virtual/plain choice lives in one place.
        /// </summary>
        public static TreeNodeCollection GetNodes(TreeView treeView, TreeNode node)
        {
            TreeNodeCollection treeNodes;
            if (node == null)
                treeNodes = treeView.Nodes;
            else if (node is VirtualTreeNode<Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject> virtualNode)
            {
                // The collection is read through the VirtualTreeNode type rather than the base
                // TreeNode.
                treeNodes = virtualNode.Nodes;
            }
            else
                treeNodes = node.Nodes;
            return treeNodes;
        }

        public static bool ContainsKey(TreeView treeView, TreeNode node, string key)
        {
            return GetNodes(treeView, node).ContainsKey(key);
        }

        public static TreeNode[] Find(TreeView treeView, TreeNode node, string key, bool searchAllChildren)
        {
            return GetNodes(treeView, node).Find(key, searchAllChildren);
        }

        public static void RemoveByKey(TreeView treeView, TreeNode node, string key)
        {
            GetNodes(treeView, node).RemoveByKey(key);
        }

        /// <summary>
        /// A null parent means the TreeView root.
        /// </summary>
        public static void Insert(TreeView treeView, TreeNode parent, int index, TreeNode child)
        {
            if (parent == null)
            {
                // The index is clamped to [0, Count], so 7 with three nodes becomes 3 and -2
                // becomes 0; out-of-range input appends or prepends instead of throwing.
                index = Math.Max(0, Math.Min(index, treeView.Nodes.Count));
                treeView.Nodes.Insert(index, child);
            }
            else if (parent is VirtualTreeNode<Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject> virtualNode)
            {
                // A virtual parent gets the index unclamped and handles it itself.
                virtualNode.Insert(index, child);
            }
            else
            {
                index = Math.Max(0, Math.Min(index, parent.Nodes.Count));
                parent.Nodes.Insert(index, child);
            }
        }

        public static void Add(TreeView treeView, TreeNode parent, TreeNode child)
        {
            if (parent == null)
                treeView.Nodes.Add(child);
            else if (parent is VirtualTreeNode<Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject> virtualNode)
            {
                virtualNode.Add(child);
            }
            else
            {
                parent.Nodes.Add(child);
            }
        }

        /// <summary>
        /// Unlike Insert, the index is passed through unclamped.
        /// </summary>
        public static void RemoveAt(TreeView treeView, TreeNode parent, int index)
        {
            GetNodes(treeView, parent).RemoveAt(index);
        }

        public static void Clear(TreeView treeView, TreeNode node)
        {
            GetNodes(treeView, node).Clear();
        }

        public static int GetCount(TreeView treeView, TreeNode node)
        {
            return GetNodes(treeView, node).Count;
        }

        public static TreeNode GetParent(TreeNode node)
        {
            // A null node gives null, and a root node gives its null Parent.
            TreeNode retVal = node?.Parent;
            // If the parent is a VirtualNodeContainer, its Owner is returned, so callers see the
            // logical parent instead of the container.
            return retVal is VirtualNodeContainer cont ? cont.Owner : retVal;
        }

        public static void EnsureVisible(TreeNode node)
        {
            if (node == null)
                return;
            // Ancestors are loaded first so every level above the node is populated before the
            // node is scrolled into view.
            LoadPath(node);
            node.EnsureVisible();
        }

        public static void LoadPath(TreeNode node)
        {
            Stack<TreeNode> path = new Stack<TreeNode>();
            // Ancestors are pushed nearest-first: for C under B under A, B then A is pushed, and
            // popping loads A before B. The node itself is not loaded.
            for (TreeNode parent = GetParent(node); parent != null; parent = GetParent(parent))
            {
                path.Push(parent);
            }
            while (path.Count > 0)
            {
                LoadNodes(path.Pop());
            }
        }

        public static void LoadNodes(TreeNode node)
        {
            // Nodes that are not virtual have nothing to load and are ignored.
            if (node is not VirtualTreeNode<Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject> virtualNode)
                return;
            virtualNode.LoadNodes();
            if(node is ObjectiveNode<Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject> objectiveNode)
            {
                // This tests for exactly false. A null Tag yields null, so the placeholder stays,
                // as it does while loading is still pending.
                if (objectiveNode.Tag?.ChildrenLoadPending == false)
                {
                    virtualNode.RemoveLoading();
                }
            }
        }

        public static void RemoveLoading(TreeView treeView, TreeNode node, string key)
        {
            // A virtual node manages its own placeholder; otherwise the placeholder is found by
            // key.
            if (node is VirtualTreeNode<Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject> virtualNode)
                virtualNode.RemoveLoading();
            else
                RemoveByKey(treeView, node, key);
        }

        public static void AddLoading(TreeView treeView, TreeNode node, string key, Func<TreeNode> loadingNodeCreator)
        {
            // The creator is only called when no child with the key exists, so repeated calls add
            // at most one placeholder.
            if (node is VirtualTreeNode<Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject> virtualNode)
                virtualNode.AddLoading();
            else if (!ContainsKey(treeView, node, key))
                Add(treeView, node, loadingNodeCreator());
        }
    }
}
