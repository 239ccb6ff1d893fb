using System;
using DRAREREX.Framework.Utility;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The sources of one monitor played together (a jitter group live, an archive group in the
    /// archive); disposing it destroys the group.
    /// </summary>
    public interface IMediaSourceGroup : IDisposable
    {
        /// <summary>Playback of the group's recordings over range; null where none has an archive.</summary>
        IArchiveIterator CreateArchiveIterator(TimeRange range);
    }
}
