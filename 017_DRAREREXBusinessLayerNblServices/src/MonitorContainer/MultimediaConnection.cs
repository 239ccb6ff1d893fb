/*
 * Base for monitor connections. It holds the monitor, a new Guid per instance as the connection
 * id, a disposed flag, and a list of video metadata entries looked up by viewport id. Subclasses
 * wrap the list operations with their own monitor calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;

namespace DRAREREX.BusinessLayer.NblServices.MonitorContainer
{
    public abstract class MultimediaConnection : IMultimediaConnection
    {
        #region Variables

        private readonly List<IVideoMetadata> _metadata = new List<IVideoMetadata>();

        #endregion

        #region Constructor

        public MultimediaConnection(IMonitorContainer monitor)
        {
            Monitor = monitor;
            ConnectionId = Guid.NewGuid();
        }

        #endregion

        #region Properties

        // Controller reference
        protected IMonitorContainer Monitor { get; }

        // Unique connection ID
        protected Guid ConnectionId { get; }

        // Connection status
        protected bool Disposed { get; private set; }

        #endregion

        #region Public methods

        public virtual void AddMetadata(IVideoMetadata data)
        {
            // Duplicates are not checked; if two entries share a viewport id, lookups return the
            // first one added.
            _metadata.Add(data);
        }

        public virtual void RemoveMetadata(int viewport)
        {
            var metadata = GetMetadataById(viewport);
            if (metadata == null)
                return;
            _metadata.Remove(metadata);
        }

        public void SetMetadataParams(int viewport, Params param)
        {
            // Port params are sent only for a viewport that has metadata registered. SetVideoSize
            // below sends them without that check.
            if (GetMetadataById(viewport) == null)
                return;

            Monitor.SetPortParams(viewport, param); 
        }

        public void SetVideoSize(int viewport, VideoRenderToTextureParams param)
        {
            Monitor.SetPortParams(viewport, param);
        }

        public virtual void Dispose()
        {
            // Only local state is reset here; any monitor disconnect is left to the subclass.
            Disposed = true;
            _metadata.Clear();
        }

        #endregion

        #region Protected methods

        protected IVideoMetadata GetMetadataById(int viewport)
        {
            return _metadata.FirstOrDefault(m => m.ViewportId == viewport);
        }

        protected IEnumerable<IVideoMetadata> GetAllMetadata()
        {
            // The live list is returned, so a caller sees later additions and removals.
            return _metadata;
        }

        protected IEnumerable<int> GetAllViewports(IEnumerable<int> videoViewports)
        {
            // The sequence is lazy: metadata viewport ids come first, then the given ones. It
            // reflects the list at the time it is enumerated.
            return _metadata.Select(m => m.ViewportId).Concat(videoViewports);
        }
        #endregion
    }
}
