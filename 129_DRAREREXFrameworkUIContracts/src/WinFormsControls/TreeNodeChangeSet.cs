/*
 * A DynamicData sorted change set of TreeNode items keyed by string, which also carries the sorted
 * collection and a parent key. Equality looks only at Parent and SortedItems, not at the changes
 * passed to the base.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DynamicData;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    public class TreeNodeChangeSet : ChangeSet<TreeNode, string>, ISortedChangeSet<TreeNode, string>
    {
        #region Ctor
        
        public TreeNodeChangeSet(
            string parent, 
            IEnumerable<Change<TreeNode, string>> items, 
            IKeyValueCollection<TreeNode, string> sortedItems) : base(items)
        {
            SortedItems = sortedItems;
            Parent = parent;
        }

        #endregion Ctor

        #region Public properties

        public IKeyValueCollection<TreeNode, string> SortedItems { get; }

        public string Parent { get; }

        #endregion Public properties

        #region Equality members

        /// <summary>
        /// Parent and SortedItems are compared through object.Equals, which falls to reference
        /// equality unless their types override Equals.
        /// </summary>
        public bool Equals(TreeNodeChangeSet other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;

            return Equals(Parent, other.Parent) && Equals(SortedItems, other.SortedItems);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime types must match, so an instance of a derived type never equals a
            // base instance.
            if (obj.GetType() != GetType()) return false;

            return Equals((TreeNodeChangeSet)obj);
        }

        /// <summary>
        /// Parent is left out of the hash, and a null SortedItems hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return SortedItems?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// The static object.Equals returns true for two nulls and false when only one side is
        /// null; otherwise it calls the override.
        /// </summary>
        public static bool operator ==(TreeNodeChangeSet left, TreeNodeChangeSet right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TreeNodeChangeSet left, TreeNodeChangeSet right)
        {
            return !Equals(left, right);
        }

        #endregion Equality members
    }
}
