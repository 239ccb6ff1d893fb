/*
 * Shared base for archive navigation commands that may have to wait for data before they can
 * finish. Subclasses ask for track data through TrackUpdateRequired and feed the results back
 * through ProcessDownloadedRange. Once a target fragment is found they call
 * ApplyActionForCompletedCommand, which moves the archive position and raises CommandCompleted.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand
{
    public abstract class UncompletedCommand : IUncompletedCommand
    {
        protected readonly ArchiveModel ArchiveModel;

        public abstract void ProcessDownloadedRange(Guid trackId, TimeRange downloadDataRange);

        public abstract bool Move(Guid trackId, out DateTime newPosition);
        /// <summary>
        /// Builds a logger with this instance as context each time it is read.
        /// </summary>
        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        protected UncompletedCommand(ArchiveModel model)
        {
            ArchiveModel = Guard.ArgumentNotNull(model, "model");
        }

        public event DataEventHandler<KeyValuePair<Guid, TimeRange>> TrackUpdateRequired;
        public event EventHandler CommandCompleted;

        public virtual void ResetUncompletedCommand()
        {
            // Resetting asks the model to check whether data for its current range is loaded;
            // subclasses add their own cleanup after this call.
            ArchiveModel.CheckForCurrentRangeDataLoaded();
        }

        protected void Reset()
        {
            // Raises CommandCompleted through CallHelper.Call; it signals the end of the command,
            // whether or not a move happened.
            CallHelper.Call(this, CommandCompleted);
        }

        protected virtual void ApplyActionForCompletedCommand(FragmentPosition newFragmentPosition, DateTime newPosition)
        {
            applyPosition(newFragmentPosition, newPosition);
            Reset();
        }

        protected void OnTrackUpdateRequired(Guid trackId, TimeRange newRange)
        {
            // The track id and range are sent together as one key/value pair, so handlers know
            // which track to update.
            CallHelper.Call(TrackUpdateRequired, this, new KeyValuePair<Guid, TimeRange>(trackId, newRange));
        }

        private void applyPosition(FragmentPosition newFragmentPosition, DateTime newPosition)
        {
            // A null fragment position falls back to a precise seek.
            var seekPosition = newFragmentPosition?.GetSeekPosition() ?? garvito.ngp.BusinessLayer.SeekPosition.Precise;
            ArchiveModel.ChangeArchivePositionWithNotification(newPosition, seekPosition);
        }
    }
}
