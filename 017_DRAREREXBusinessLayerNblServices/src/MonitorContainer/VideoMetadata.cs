/*
 * Ties a viewport id to a media source and port parameters. It passes the source's live address
 * through and maps archives to the source's qualified storage names.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.MonitorContainer
{
    public class VideoMetadata : IVideoMetadata
    {
        private readonly IMediaSource _source;

        public VideoMetadata(int viewportId, IMediaSource source, Params portParams)
        {
            _source = source;
            ViewportId = viewportId;
            PortParams = portParams;
        }

        public string[] GetArchiveSources(IEnumerable<IArchiveDataSource> archives)
        {
            // Each archive gives the source's qualified storage name when
            // TryGetStorageSourceQualified succeeds. Failures and empty names are dropped, and the
            // results keep the archives' order.
            return archives
                .Select(a => _source.TryGetStorageSourceQualified(a, out string qualified) ? qualified : null)
                .Where(s => !s.IsNullOrEmpty())
                .ToArray(); 
        } 

        public string LiveAddress => _source.LiveAddress;
        public int ViewportId { get; }
        public Params PortParams { get; }
    }
}
