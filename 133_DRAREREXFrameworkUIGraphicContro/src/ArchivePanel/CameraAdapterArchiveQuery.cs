using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Norvivio.Bl.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel
{
    /// <summary>
    /// The synchronous archive query GetArchiveDatesCommand calls, over the adapter's QueryArchive2Async.
    /// </summary>
    internal static class CameraAdapterArchiveQuery
    {
        /// <summary>
        /// The archive's recorded ranges within range, at most count of them, with gaps shorter than step joined;
        /// waits for the answer on the calling thread.
        /// </summary>
        public static IList<TimeRange> QueryArchive(this ICameraAdapter camera, IArchive archive, TimeRange range, int count, TimeSpan step)
        {
            return camera.QueryArchive2Async(new[] { archive }, GetHistory2Request.Types.EScanMode.SmExact, range, count, step, CancellationToken.None)
                .GetAwaiter().GetResult().Item2.ToList();
        }
    }
}
