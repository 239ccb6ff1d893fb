/*
 * Pin state for a map item: the name of the target it is pinned to, the edge used, a camera index
 * and a distance. An empty or null PinnedTo means unpinned.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public class PinnedState
    {
        public string PinnedTo;
        public PinEdge PinnedToEdge;
        /// <summary>
        /// Not set by the constructor, so it stays 0 unless assigned afterwards; Equals still
        /// compares it.
        /// </summary>
        public int PinToCameraIndex;

        public int Distance;

        public bool IsPinned => !string.IsNullOrEmpty(PinnedTo);

        /// <summary>
        /// Builds a new instance on every read, so changing one result does not affect later ones.
        /// </summary>
        public static PinnedState Unpinned => new PinnedState(string.Empty, PinEdge.None);

        public PinnedState(string pinnedTo, PinEdge pinnedToEdge, int distance = 0)
        {
            PinnedTo = pinnedTo;
            PinnedToEdge = pinnedToEdge;
            Distance = distance;
        }

        public override bool Equals(object obj)
        {
            var state = obj as PinnedState;
            return state != null && PinnedTo == state.PinnedTo && PinnedToEdge == state.PinnedToEdge
                && Distance == state.Distance && PinToCameraIndex == state.PinToCameraIndex;
        }

        /// <summary>
        /// PinToCameraIndex is left out of the hash, but states that differ only in it still follow
        /// the hash rule, because equal states always get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return 0
                .Hash(PinnedTo)
                .Hash(PinnedToEdge)
                .Hash(Distance);
        }
    }
}
