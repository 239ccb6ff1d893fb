/*
 * Presents a camera stream as an IGrabberChannel built on MediaSourceImpl, keeping the stream
 * access point as the channel access point. Storage-source lookups use that access point, and
 * media-source resolution rewrites video endpoint access points into one wildcard form.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    class GrabberChannelImpl : MediaSourceImpl, IGrabberChannel
    {
        public string ChannelAccessPoint { get; }

        public GrabberChannelImpl(string streamAccessPoint,
                                  string cameraName,
                                  IEnumerable<ArchiveBinding> bindings,
                                  IRootContainer root) :
            base(cameraName, streamAccessPoint, bindings, root)
        {
            ChannelAccessPoint = streamAccessPoint;
        }

        public void Dispose()
        {
        }

        public override bool TryGetStorageSource(IArchiveDataSource archive, out string storageSource)
        {
            return TryGetStorageSource(archive, ChannelAccessPoint, out storageSource);
        }

        /// <summary>
        /// Access points without "SourceEndpoint.video" are returned unchanged. Others are
        /// unqualified against Root and their access point is replaced by
        /// "SourceEndpoint.video:0:*", so every video endpoint maps to that single form.
        /// </summary>
        protected override string GetMediaSource(string accessPoint)
        {
            return
                !accessPoint.Contains("SourceEndpoint.video") ?
                accessPoint :
                Root.Unqualify(accessPoint).ReplaceAccessPoint("SourceEndpoint.video:0:*").ToString();
        }
    }
}
