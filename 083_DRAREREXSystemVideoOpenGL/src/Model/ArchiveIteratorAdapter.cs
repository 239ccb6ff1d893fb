/*
 * Turns viewport-level archive operations into work on the VideoData that IVideoMonitorModel holds
 * for each viewport. These operations are connecting a viewport to a single archive or to a
 * multi-archive group, creating or retargeting its iterator, seeking, changing play speed and
 * stepping frames. Most operations first look up the viewport's VideoData and stop when it is
 * missing. Iterator work is built as command objects and passed to executeCommand, which runs each
 * command at once when no AsyncCommandProcessor was given and enqueues it otherwise. Seeks and
 * iterator creation draw request ids from a counter shared by all instances.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.System.Video.Contracts.Model;
using garvito.ngp.BusinessLayer;
using TimeRange = DRAREREX.Framework.Utility.TimeRange;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class ArchiveIteratorAdapter
    {
        /// <summary>
        /// This field is static, so every adapter draws from the same counter.
        /// </summary>
        private static short _archiveRequestIdCurrentValue;
        private readonly IVideoMonitorModel _model;

        private readonly AsyncCommandProcessor _asyncCommandProcessor;

        public ArchiveIteratorAdapter(IVideoMonitorModel model) : this(model, null) { }

        public ArchiveIteratorAdapter(IVideoMonitorModel model, AsyncCommandProcessor asyncCommandProcessor)
        {
            _model = Guard.ArgumentNotNull(model, "model");
            _asyncCommandProcessor = asyncCommandProcessor;
        }

        #region Archive Interface

        /// <summary>
        /// Returns false when the viewport is unknown, has no iterator, the position lies outside
        /// the iterator range, or an exception is registered. A new request id is drawn only after
        /// the position is known to be in range.
        /// </summary>
        public bool ChangeArchivePosition(short internalViewportId, DateTime position, SeekPosition seekPosition, bool isPrecise, out short newArchiveRequestId)
        {
            Log.Debug("[ArchiveIteratorAdapter]: ChangeArchivePosition, viewport - {0}, position - {1}",
                      internalViewportId, position.ToString(StringResources.Global_DateTimeFormatWithMiliseconds));

            var videoData = getVideoData(internalViewportId);
            newArchiveRequestId = 0;
            if (videoData == null)
            {
                Guard.LogAndFailWithTimeout("[ArchiveIteratorAdapter]: Wrong input parameters.");
                return false;
            }
            if (videoData.ArchiveIterator != null)
            {
                try
                {
                    // The position is converted to UTC before it is compared with the iterator
                    // range. The seek takes an offset from the range start: with the range
                    // beginning at 10:00:00 and pos at 10:02:30, the offset is 2 min 30 s.
                    var pos = position.ToUniversalTime();

                    var iteratorRange = videoData.ArchiveIterator.Range;
                    // Both ends are inclusive, so a position equal to Begin or End is accepted.
                    if (pos < iteratorRange.Begin || pos > iteratorRange.End)
                    {
                        return false;
                    }

                    newArchiveRequestId = setArchiveIteratorRequestId(videoData);
                    var command = new ArchiveIteratorSeekCommand(videoData.ArchiveIterator, pos - iteratorRange.Begin, seekPosition, isPrecise, newArchiveRequestId);
                    executeCommand(command);
                    return true;
                }
                catch (Exception ex)
                {
                    Guard.RegisterException(ex, "Exception in archiveIterator.Seek");
                }
            }

            return false;
        }

        private void executeCommand(ICommand command)
        {
            // Without a processor the command runs synchronously on the caller's thread. With one,
            // only Enqueue is called, and the caller must not assume the command has already run.
            if (_asyncCommandProcessor == null)
            {
                command.Execute();
            }
            else
            {
                _asyncCommandProcessor.Enqueue(command);
            }
        }

        /// <summary>
        /// When the viewport has no iterator, one is created over the range and its request id is
        /// discarded; otherwise a ChangeRangeCommand goes to the existing iterator. The viewport's
        /// iterator is returned even after an exception is registered, so the result can be null or
        /// the unchanged iterator.
        /// </summary>
        public IArchiveIterator ChangeArchiveRange(short internalViewportId, TimeRange range, bool isCyclic)
        {
            Log.Debug("[ArchiveIteratorAdapter]: ChangeArchiveRange, viewport - {0}, range - {1}, isCyclic - {2}",
                internalViewportId, range, isCyclic);
            var videoData = getVideoData(internalViewportId);
            if (videoData == null)
            {
                return null;
            }

            try
            {
                if (videoData.ArchiveIterator == null)
                {
                    short trash;
                    ReinitializeArchiveIterator(internalViewportId, range, isCyclic, out trash);
                }
                else
                {
                    var updateRangeCommand = new ChangeRangeCommand(videoData.ArchiveIterator, range.ToNgpTimeRange());
                    executeCommand(updateRangeCommand);
                }
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[VideoMonitorModel]: Exception in archiveIterator");
            }

            return videoData.ArchiveIterator;
        }

        public IArchiveIterator ReinitializeArchiveIterator(short internalViewportId, TimeRange adaptedRange, bool isCyclic, out short archiveRequestId)
        {
            archiveRequestId = 0;
            var videoData = getVideoData(internalViewportId);
            // SourceGroup is set by the Connect methods, so one of them must have run before an
            // iterator can be created.
            if (videoData == null || videoData.SourceGroup == null)
            {
                return null;
            }

            // A null iterator is logged at Info level, and the viewport's previous iterator is
            // left in place.
            var archiveIterator = videoData.SourceGroup.CreateArchiveIterator(adaptedRange.ToNgpTimeRange(), isCyclic);
            if (archiveIterator == null)
            {
                Log.Info("[ArchiveIteratorAdapter]: ReinitializeArchiveIterator - Camera doesn't have archive. Camera name - '{0}'", videoData.CameraAdapter.Name);
                return null;
            }
            archiveIterator.IsPrecise = false;
            // In MultiArchive mode the new iterator is given to the model for the whole group
            // instead of being set here. The code below reads videoData.ArchiveIterator, not the
            // local variable.
            if (videoData.VideoDataMode == VideoDataMode.MultiArchive)
            {
                _model.AssignArchiveIteratorForGroup(videoData.SourceGroup, archiveIterator);
            }
            else
            {
                videoData.ArchiveIterator = archiveIterator;
            }

            videoData.SourceBinding.PlaybackController.ConnectArchive(videoData.ArchiveIterator);

            // The id is drawn after the iterator is connected and is stored on the viewport or
            // group by setArchiveIteratorRequestId.
            archiveRequestId = setArchiveIteratorRequestId(videoData);
            return videoData.ArchiveIterator;
        }

        public void ChangeArchivePlaySpeed(short internalViewportId, PlaySpeed playSpeed, bool updatePlaySpeed)
        {
            Log.Debug("[ArchiveIteratorAdapter]: ChangeArchivePlaySpeed, viewport - {0}, play speed - {1}", internalViewportId, playSpeed);
            var videoData = getVideoData(internalViewportId);
            if (videoData != null && videoData.ArchiveIterator != null)
            {
                try
                {
                    var command = new ArchiveIteratorPlayCommand(videoData.ArchiveIterator, playSpeed);
                    executeCommand(command);
                    // When asked, the speed is also passed to the model for the viewport's
                    // SourceGroup.
                    if (updatePlaySpeed)
                    {
                        _model.UpdateMultiArchivePlaySpeed(videoData.SourceGroup, playSpeed);
                    }
                }
                catch (Exception ex)
                {
                    Guard.RegisterException(ex, "[VideoMonitorModel]: Exception in ArchiveIterator.Play");
                }
            }
        }

        public void ArchiveMoveToNextFrame(short internalViewportId)
        {
            var videoData = getVideoData(internalViewportId);
            if (videoData != null && videoData.ArchiveIterator != null)
            {
                // The flag is false for this forward step and true in ArchiveMoveToPreviousFrame.
                var adcommand = new ArchiveIteratorAdvanceFrameCommand(videoData.ArchiveIterator, false);
                executeCommand(adcommand);
            }
        }

        public void ArchiveMoveToPreviousFrame(short internalViewportId)
        {
            var videoData = getVideoData(internalViewportId);
            if (videoData != null && videoData.ArchiveIterator != null)
            {
                var adcommand = new ArchiveIteratorAdvanceFrameCommand(videoData.ArchiveIterator, true);
                executeCommand(adcommand);
            }
        }

        public void ConnectViewportToSingleArchive(short internalId, IArchive archive)
        {
            try
            {
                // The viewport is disconnected before the mode check; if its mode is anything but
                // None afterwards, nothing is connected.
                _model.DisconnectViewport(internalId);
                var videoData = (VideoData)_model.GetVideoData(internalId);
                if (videoData == null || videoData.VideoDataMode != VideoDataMode.None)
                {
                    return;
                }
                if (videoData.CameraAdapter.Camera != null &&
                    videoData.VideoDataMode != VideoDataMode.SingleArchive)
                {
                    videoData.VideoDataMode = VideoDataMode.SingleArchive;
                    var grabber = videoData.CameraAdapter.ArchiveVideoChannel;
                    var ngpViewportId = _model.GetNgpViewportId(internalId);

                    videoData.Archive = archive;
                    videoData.SourceGroup = grabber.CreateGroup(_model.NgpContainer);
                    videoData.SourceBinding = grabber.JoinGroup(videoData.SourceGroup, ngpViewportId);

                    // ActualVideoSourceSize is read through .Value, so it must hold a value here.
                    // Rendering parameters are set only for a positive width, with 0 as the second
                    // argument.
                    if (videoData.ActualVideoSourceSize.Value.Width > 0)
                    {
                        videoData.SourceBinding.SetRenderingParams(videoData.ActualVideoSourceSize.Value.Width, 0, videoData.VideoFrameContainerId);
                    }
                    videoData.SourceBinding.SelectArchive(archive);
                }
            }
            catch (Exception ex)
            {
                // Any failure disconnects the viewport again and is registered, not rethrown.
                _model.DisconnectViewport(internalId);
                Guard.RegisterException(ex, "[ArchiveIteratorAdapter]: Exception trying connect connect single archive.");
            }
        }

        public void ConnectViewportToMultiArchive(short internalViewportId, IArchive archive, IMultiArchiveGroupParams groupParams, Size viewportSize)
        {
            // archive.Name is read before the try block, so a null archive throws here and the
            // viewport is not disconnected.
            Log.Debug("[ArchiveIteratorAdapter]: ConnectViewportToMultiArchive - viewport {0}, archive - {1}, groupParams - {2}", internalViewportId, archive.Name, groupParams);
            try
            {
                Guard.ArgumentNotNull(groupParams, "groupParams");

                var videoData = (VideoData)_model.GetVideoData(internalViewportId);
                if (videoData == null || videoData.VideoDataMode != VideoDataMode.None)
                {
                    return;
                }
                // Unlike the single-archive path, the viewport is not disconnected first, and an
                // existing connection makes this return without a message.
                var grabber = videoData.CameraAdapter.ArchiveVideoChannel;
                var ngpViewportId = _model.GetNgpViewportId(internalViewportId);

                videoData.Archive = archive;
                // The group and its iterator are taken from groupParams rather than created here.
                videoData.SourceGroup = groupParams.Group;
                videoData.ArchiveIterator = groupParams.Iterator;
                videoData.SourceBinding = grabber.JoinGroup(videoData.SourceGroup, ngpViewportId);
                var command = new ArchiveIteratorSelectArchiveCommand(videoData.SourceBinding, archive);
                executeCommand(command);

                if (viewportSize.Width > 0)
                {
                    videoData.SourceBinding.SetRenderingParams(viewportSize.Width, 0, videoData.VideoFrameContainerId);
                }

                // The request id comes from the group. The mode becomes MultiArchive only after
                // the binding succeeds, so an earlier failure does not set it.
                videoData.ArchiveRequestId = groupParams.ArchiveRequestId;
                videoData.VideoDataMode = VideoDataMode.MultiArchive;

                // Audio and tracking sources are switched to the same archive. Their failures are
                // registered inside those methods and do not undo the video connection.
                ConnectAudioToArchive(archive, videoData);
                ConnectVmdaToArchive(archive, videoData);
            }
            catch (Exception ex)
            {
                _model.DisconnectViewport(internalViewportId);
                // Unlike the single-archive path, the failure is rethrown inside an
                // InvalidOperationException after the viewport is disconnected.
                throw new InvalidOperationException("[ArchiveIteratorAdapter]: Error while connecting to multiarchive group. See inner exception for details.", ex);
            }
        }

        internal void ConnectAudioToArchive(IArchive archive, VideoData data)
        {
            try
            {
                if (data.AudioData != null && data.AudioData.SourceBinding != null)
                {
                    Log.Debug("[ArchiveIteratorAdapter] ConnectAudioToArchive.archive.name = {0}", archive.Name);
                    data.AudioData.SourceBinding.SelectArchive(archive);
                }
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[ArchiveIteratorAdapter]: ConnectAudioToArchive - Cannot connect to audio for archive. ");
            }
        }

        internal void ConnectVmdaToArchive(IArchive archive, VideoData data)
        {
            try
            {
                if (data.VmdaTrackingData != null)
                {
                    // Both steps share one try block, so an exception on one tracking object ends
                    // the loop and also skips the audio tracking binding.
                    foreach (var vmdaObject in data.VmdaTrackingData.VmdaTrackingObjects.Values)
                    {
                        if (vmdaObject.VmdaSourceBinding != null)
                        {
                            vmdaObject.VmdaSourceBinding.SelectArchive(archive);
                        }
                    }
                }

                if (data.AudioTrackingData != null && data.AudioTrackingData.SourceBinding != null)
                {
                    data.AudioTrackingData.SourceBinding.SelectArchive(archive);
                }
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[ArchiveIteratorAdapter]: ConnectVmdaToArchive - Cannot connect to vmda tracking for archive.");
            }
        }
        #endregion

        #region Private methods

        private short setArchiveIteratorRequestId(VideoData videoData)
        {
            // The counter is incremented before use, so the first id is 1. In the default
            // unchecked context it wraps from 32767 to -32768.
            var archiveRequestId = ++_archiveRequestIdCurrentValue;

            // A single-archive viewport keeps the id itself, and a multi-archive id goes to the
            // whole group through the model. In mode None the id is only returned.
            if (videoData.VideoDataMode == VideoDataMode.SingleArchive)
            {
                videoData.ArchiveRequestId = archiveRequestId;
            }
            else if (videoData.VideoDataMode == VideoDataMode.MultiArchive)
            {
                _model.AssignArchiveRequestIdForGroup(videoData.SourceGroup, archiveRequestId);
            }

            return archiveRequestId;
        }

        private VideoData getVideoData(short internalViewportId)
        {
            // Returns null when the model has no entry or the entry is not a VideoData.
            return _model.GetVideoData(internalViewportId) as VideoData;
        }

        #endregion
    }
}
