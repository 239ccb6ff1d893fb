/*
 * Owns an archive media source group and at most one archive iterator bound to it, and disposes
 * both together. The iterator can be assigned once; a new one can be assigned only after
 * ClearIterator disposes the old one.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.Contracts.Model;
using garvito.ngp.BusinessLayer;
using garvito.ngp.mmss.Monitor;
using System;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class MultiArchiveGroupParams : IMultiArchiveGroupParams
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<MultiArchiveGroupParams>();

        private INblArchiveIterator _iterator;
        private bool _isDisposed;

        public IMediaSourceGroup Group { get; private set; }

        public INblArchiveIterator Iterator
        {
            get { return _iterator; }
            set
            {
                Guard.ArgumentNotNull(value, "Iterator");

                // Assigning the current iterator again changes nothing. A different iterator
                // offered while one is held is logged and ignored, and the old one stays in place.
                if (_iterator == null || _iterator == value)
                {
                    _iterator = value;
                    return;
                }

                Log.Error("Iterator already assigned");
            }
        }

        public MultiArchiveGroupParams(IMediaSourceGroup archiveGroup)
        {
            // The group must be non-null; the iterator starts unset.
            Group = Guard.ArgumentNotNull(archiveGroup, "archiveGroup");
        }

        public void ClearIterator()
        {
            if (_iterator != null)
            {
                Log.Debug("ArchiveIterator.Dispose()");
                _iterator.Dispose();
                _iterator = null;
            }
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;

            // The iterator is disposed first, then the group. Any exception is logged, and the
            // object is still marked disposed, so a failed dispose is never retried.
            try
            {
                ClearIterator();

                Log.Debug("IMediaSourceGroup.Dispose()");
                if (Group != null)
                {
                    Group.Dispose();
                    Group = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during multi archive group dispose");
            }

            _isDisposed = true;
        }
    }
}
