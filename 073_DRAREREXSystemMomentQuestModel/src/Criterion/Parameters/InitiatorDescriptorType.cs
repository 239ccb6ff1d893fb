using System;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Specifies initiator descriptor type.
    /// </summary>
    [Serializable]
    public enum InitiatorDescriptorType
    {
        /// <summary>
        /// The detector.
        /// </summary>
        Detector = 1,

        /// <summary>
        /// The searcher.
        /// </summary>
        Searcher = 2,

        /// <summary>
        /// The ray.
        /// </summary>
        Ray = 3
    }
}
