/*
 * Treats viewport id pairs as equal when their NGP viewport ids match and ignores the internal id,
 * so (1, 5) and (2, 5) collapse to one.
 */
using System.Collections.Generic;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class InternalIdToNgpViewportIdPairComparer : IEqualityComparer<KeyValuePair<short, ushort>>
    {
        public bool Equals(KeyValuePair<short, ushort> first, KeyValuePair<short, ushort> second)
        {
            return first.Value == second.Value;
        }

        public int GetHashCode(KeyValuePair<short, ushort> obj)
        {
            return obj.Value.GetHashCode();
        }
    }
}
