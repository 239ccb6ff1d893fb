using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// A node of a tree that TraversableExtensions.Traverse can walk.
    /// </summary>
    public interface ITraversable
    {
        IEnumerable<ITraversable> GetChildren();
    }
}
