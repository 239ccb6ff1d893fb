/*
 * Holds typed fragment content, which is read with an optional predicate and set through
 * SetContent.
 */
using System.Collections.Generic;

namespace DRAREREX.System.Video.Contracts.Model.TrackData
{
    public interface IFragment<T> : IFragmentBase
    {
        IList<T> GetContent(global::System.Func<T, bool> predicate = null);
        void SetContent(IEnumerable<T> content);
    }
}
