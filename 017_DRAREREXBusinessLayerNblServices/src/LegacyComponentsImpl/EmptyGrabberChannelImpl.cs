/*
 * Provides an IGrabberChannel that stands for no channel: its access point, live address and name
 * are empty strings, it finds no storage source for any archive, and disposing it does nothing.
 */
using Norvivio.Bl.Archive;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using static Norvivio.Bl.Archive.GetHistory2Response.Types;
using static Norvivio.Bl.Archive.GetHistory2Request.Types;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    public class EmptyGrabberChannelImpl : IGrabberChannel
    {
        /// <summary>
        /// Returns an empty string, never null, as LiveAddress and Name also do.
        /// </summary>
        public string ChannelAccessPoint => "";

        public string LiveAddress => "";

        public string Name => "";

        public IRootContainer Root => throw new NotImplementedException();

        public Task<(EResult, IEnumerable<TimeRange>)> QueryArchive2Async(IArchiveDataSource archive, TimeRange range, EScanMode mode, int limit, TimeSpan minimalGap, CancellationToken token)
        {
            throw new NotImplementedException();
        }

        public Task<TimeRange> QueryArchiveBorderAsync(IArchiveDataSource archive, CancellationToken token, bool forceRefresh = false)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<DateTime>> QueryCalendarAsync(IArchiveDataSource archive, TimeRange range, CancellationToken token)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Always fails: storageSource is set to an empty string and false is returned whatever
        /// archive is passed, so a caller that checks the result never uses that value.
        /// </summary>
        public bool TryGetStorageSourceQualified(IArchiveDataSource archive, out string storageSource)
        {
            storageSource = "";
            return false;
        }

        public void Dispose()
        {
        }
    }
}
