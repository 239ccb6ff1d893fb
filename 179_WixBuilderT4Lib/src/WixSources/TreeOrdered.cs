/*
 * Builds a tree of WiX items from path-like keys. Each added item is stored by its TreeOrderPath,
 * and missing ancestors are created by asking each item for its parent clone until a stored node
 * or the top is reached. A single root node, made from the first item added, becomes the parent of
 * every top-level chain. Callers pass a descriptor, and the navigator decides whether the created
 * item is kept.
 */
using System.Collections.Generic;
using System.Linq;

namespace WixBuilderT4Lib.WixSources
{
    public class TreeOrderNavigator<T> where T :class, IWixTreeOrderableItem<T>
    {
        /// <summary>
        /// Starts as an empty placeholder node; the first add replaces it.
        /// </summary>
        private TreeOrderNode<T> _root = TreeOrderNode<T>.EmptyNode;
        /// <summary>
        /// Holds every stored node, the root included, keyed by TreeOrderPath. Each key is stored
        /// once.
        /// </summary>
        private readonly Dictionary<string, TreeOrderNode<T>> _nodes = new Dictionary<string, TreeOrderNode<T>>();

        public T RootItem => _root.WixItem;

        public T AddItem(INewItemDescriptor<T> itemDescriptor)
        {
            var leafNode = CreateItemAndStoreItsNode(itemDescriptor);
            return leafNode.WixItem;
        }

        /// <summary>
        /// The item must have been added, or the dictionary throws KeyNotFoundException. Items just
        /// below the root return RootItem.
        /// </summary>
        public T GetParentOf(T item)
        {
            return item == null
                ? null
                : _nodes[item.TreeOrderPath].Parent.WixItem;
        }

        public T[] GetChildrenOf(T item)
        {
            return item != null
                ? _nodes[item.TreeOrderPath].Children.Select(ch => ch.WixItem).ToArray()
                : new T[0];
        }

        public T[] GetPlainList()
        {
            return _nodes.Values.Select(n => n.WixItem).ToArray();
        }

        private TreeOrderNode<T> CreateItemAndStoreItsNode(INewItemDescriptor<T> itemDescriptor)
        {
            var leafItem = itemDescriptor.Create();
            // A duplicate path returns the node already stored and discards the new item, so
            // AddItem hands back the first item added for that path.
            if (_nodes.TryGetValue(leafItem.TreeOrderPath, out var existingNode))
                return existingNode;

            var leafNode = MakeAndStoreNewNode(leafItem);
            if (TreeOrderNode<T>.IsEmptyNode(_root))
                _root = MakeAndStoreNewNode(leafItem.CloneToTreeOrderRoot());

            var prevNode = leafNode;
            while (true)
            {
                var curItem = prevNode.WixItem.CloneToTreeOrderParent();
                if (curItem == null)
                {
                    // link root node as a parent;
                    LinkNodeWithParent(prevNode, _root);
                    break;
                }

                // An existing ancestor is already linked up to the root, so the walk stops after
                // linking to it. Example: adding A.B.C when A.B is stored creates only A.B.C.
                var foundInTable = _nodes.TryGetValue(curItem.TreeOrderPath, out var curNode);
                if (!foundInTable)
                    curNode = MakeAndStoreNewNode(curItem);
                LinkNodeWithParent(prevNode, curNode);
                if (foundInTable)
                    break;

                prevNode = curNode;
            }

            return leafNode;
        }

        private TreeOrderNode<T> MakeAndStoreNewNode(T item)
        {
            var node = new TreeOrderNode<T>(item);
            _nodes.Add(item.TreeOrderPath, node);
            return node;
        }

        private static void LinkNodeWithParent(TreeOrderNode<T> child, TreeOrderNode<T> parent)
        {
            parent.Children.Add(child);
            child.Parent = parent;
        }
    }

    class TreeOrderNode<T> where T: class, IWixTreeOrderableItem<T>
    {
        public readonly T WixItem;
        public TreeOrderNode<T> Parent;
        public readonly List<TreeOrderNode<T>> Children = new List<TreeOrderNode<T>>();

        /// <summary>
        /// Each access returns a new node with a null item, so emptiness is tested through
        /// IsEmptyNode, not by reference.
        /// </summary>
        public static TreeOrderNode<T> EmptyNode => new TreeOrderNode<T>(null);

        public static bool IsEmptyNode(TreeOrderNode<T> node)
        {
            return Equals(node.WixItem, null);
        }

        public TreeOrderNode(T wixItem)
        {
            WixItem = wixItem;
        }

        public override string ToString()
        {
            return $"{{TreeOrderNode: WixItem={WixItem} Parent={Parent.WixItem}}}";
        }
    }

    /// <summary>
    /// Contract used by TreeOrderNavigator: TreeOrderPath is the unique key, CloneToTreeOrderRoot
    /// builds the root item, and CloneToTreeOrderParent returns the next item up, or null at the
    /// top.
    /// </summary>
    public interface IWixTreeOrderableItem<T> : IWixEntity
    {
        string TreeOrderPath { get; }
        T CloneToTreeOrderRoot();
        T CloneToTreeOrderParent();
    }

    public abstract class WixTreeOrderableItem<T> :  WixEntity, IWixTreeOrderableItem<T> where T : WixTreeOrderableItem<T>
    {
        protected WixTreeOrderableItem(
            string idPrefix,
            WxsTagsAdditionalText wxsTagsAdditionalText,
            TreeOrderNavigator<T> treeOrderNavigator)
            : base(idPrefix, wxsTagsAdditionalText)
        {
            TreeOrderNavigator = treeOrderNavigator;
        }

        public TreeOrderNavigator<T> TreeOrderNavigator { get; }
        public abstract string TreeOrderPath { get; }
        public abstract T CloneToTreeOrderRoot();
        public abstract T CloneToTreeOrderParent();
    }

    /// <summary>
    /// Create runs on every AddItem, even when the path is already stored.
    /// </summary>
    public interface INewItemDescriptor<T> where T : class, IWixTreeOrderableItem<T>
    {
        T Create();
    }
}
