/*
 * Tree node that holds back its children until loaded. Before loading, its Nodes property points
 * into a hidden container node, while the real collection holds only a placeholder made by the
 * supplied factory so the tree shows an expand glyph. LoadNodes moves the buffered children into
 * the real collection, after which RemoveLoading can drop the placeholder.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    public class VirtualTreeNode<T> : TreeNode where T : class
    {
        private readonly VirtualNodeContainer _virtualContainer;
        private bool _isLoaded;
        private TreeNode _loadingNode;
        private readonly Func<TreeNode> _loadingNodeCreator;

        public VirtualTreeNode(string text, int imageIndex, int selectedImageIndex, bool hasChild, bool isLoaded, Func<TreeNode> loadingNodeCreator)
            : base(text, imageIndex,selectedImageIndex)
        {
            _virtualContainer = new VirtualNodeContainer(this);
            _isLoaded = isLoaded;
            _loadingNodeCreator = loadingNodeCreator;

            if (hasChild)
            {
                createLoadingNode();
            }
        }

        /// <summary>
        /// Hides TreeNode.Nodes rather than overriding it, so only code typed as
        /// VirtualTreeNode&lt;T&gt; gets the redirect; code holding it as a TreeNode reaches the
        /// real collection.
        /// </summary>
        public new TreeNodeCollection Nodes
        {
            get
            {
                return !_isLoaded ? _virtualContainer.Nodes : base.Nodes;
            }
        }

        public bool IsLoaded
        {
            get { return _isLoaded; }
        }

        public void RemoveLoading()
        {
            // Does nothing before loading, so the placeholder stays until the children are in
            // place.
            if (_loadingNode == null || !_isLoaded)
            {
                return;
            }
            base.Nodes.Remove(_loadingNode);
            _loadingNode = null;
        }

        public  void Insert(int index, TreeNode child)
        {
            // Clamps the index to the current count, so 5 with two children becomes 2, and -1
            // becomes 0.
            int nonLimitedIndex = Math.Max(0, Math.Min(index, Nodes.Count));
            Nodes.Insert(nonLimitedIndex, child);
            // A node built without hasChild gets its placeholder here on its first child;
            // createLoadingNode returns early if a placeholder already exists.
            if(!_isLoaded)
            {
                createLoadingNode();
            }
        }

        public void Add(TreeNode child)
        {
            Nodes.Add(child);
            if(!_isLoaded)
            {
                createLoadingNode();
            }
        }

        private void CompleteLoad()
        {
            if(_isLoaded)
            {
                return;
            }
            // When buffered children exist, the real collection is rebuilt with the placeholder
            // first and the children after it in buffered order. With no buffered children, the
            // real collection is left as it is.
            if(_virtualContainer.Nodes.Count > 0)
            {
                var nodes = _virtualContainer.Nodes.Cast<TreeNode>().ToList();
                _virtualContainer.Nodes.Clear();
                base.Nodes.Clear();
                if (_loadingNode != null)
                {
                    nodes.Insert(0, _loadingNode);
                }
                base.Nodes.AddRange(nodes.ToArray());
            }
            _isLoaded = true;
        }

        public void LoadNodes()
        {
            if(_isLoaded)
            {
                return;
            }
            CompleteLoad();
        }

        public void AddLoading()
        {
            createLoadingNode();
        }

        private void createLoadingNode()
        {
            if (_loadingNode != null || _isLoaded)
            {
                return;
            }
            _loadingNode = _loadingNodeCreator();
            base.Nodes.Add(_loadingNode);
        }
    }

    /// <summary>
    /// Bare TreeNode used only for its node collection, which serves as the buffer, with Owner
    /// pointing back to the virtual node.
    /// </summary>
    internal sealed class VirtualNodeContainer : TreeNode
    {
        public VirtualNodeContainer(TreeNode owner)
        {
            Owner = owner;
        }

        public TreeNode Owner { get; private set; }
    }
}
