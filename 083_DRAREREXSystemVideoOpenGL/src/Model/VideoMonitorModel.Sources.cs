using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.System.Video.OpenGL.Model
{
    // The connecting of a viewport's metadata sources (VMDA tracks, text events), written from its callers.
    public partial class VideoMonitorModel
    {
        /// <summary>
        /// Connects the sources to the viewport's current connection and maps the NGP viewports they
        /// got to the internal viewport, so their results reach it. A missing viewport connects nothing.
        /// </summary>
        private void connectSources<TSource>(int internalViewportId, IEnumerable<TSource> sources, Func<IEnumerable<TSource>, VideoData, IEnumerable<int>> connect, IDictionary<int, int> map)
        {
            checkDisposed();
            var data = getVideoData(internalViewportId);
            if (data == null || sources == null) return;

            addViewports(internalViewportId, connect(sources, data).ToList(), map);
        }

        /// <summary>
        /// Binds the sources not yet bound (bindings of sources no longer listed are dropped first),
        /// each on a viewport of its own, and returns those viewports.
        /// </summary>
        private IEnumerable<int> connectVmdaTracking(IEnumerable<IVmdaSource> vmdaSources, VideoData videoData)
        {
            var bindings = CreateVmdaBinding(getNewVmdaSources(videoData, vmdaSources).ToList(), videoData);
            foreach (var metadata in bindings.Values)
            {
                videoData.CurrentConnection.AddMetadata(metadata);
            }
            return bindings.Keys;
        }
    }
}
