using System;
using System.Collections.Generic;

using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.Contracts.TimeCompressor
{
    /// <summary>
    /// Reads the archived track of one object of a VMDA source, from a starting point on.
    /// </summary>
    public interface IVmdaTrackHistoryReader
    {
        IVmdaSource VmdaSource { get; }

        List<FrameInfo> GetTrackHistory(uint trackId, DateTime startingPoint);
    }
}
