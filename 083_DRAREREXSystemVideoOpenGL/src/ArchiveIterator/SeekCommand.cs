/*
 * Implements a one-shot archive seek for a single video view, carried out as a removable command.
 * A seek goes ahead only while the view is still mapped and connected, its archive iterator is
 * alive, and the target time lies inside the iterator's range. BeginCommand and EndCommand bracket
 * each run. They raise and lower Data.PendingArchiveRequestCount, and BeginCommand also creates
 * the trace id that prefixes every log line. Subclasses override the hooks to add waiting or
 * retries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Model;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.ArchiveIterator
{
	public class SeekCommand : IRemovableCommand
	{
		private readonly IVideoMonitorModel _model;
		private readonly DateTime _positionUtc;
		private readonly SeekPosition _seekPosition;
		private readonly bool _isPrecise;

		public bool IsRemoved { get; set; }

		protected int RequestId { get; }
		protected VideoData Data { get; }

		/// <summary>
		/// A newer seek can replace this one when it is any SeekCommand, including a subclass, that
		/// targets the same VideoData instance.
		/// </summary>
		public bool CanRemove(ICommand subst)
		{
			var command = subst as SeekCommand;
			return command != null && command.Data == Data;
		}

		public SeekCommand(IVideoMonitorModel model, VideoData data, int requestId, DateTime positionUtc,
			SeekPosition seekPosition, bool isPrecise)
		{
			_logger = Log.WithContext(this);
			_model = Guard.ArgumentNotNull(model, "model");
			Data = Guard.ArgumentNotNull(data, "data");
			RequestId = requestId;
			_positionUtc = positionUtc;
			_seekPosition = seekPosition;
			_isPrecise = isPrecise;
		}

		public virtual Task ExecuteAsync(CancellationToken token = default(CancellationToken))
		{
			// When the request is no longer current, nothing is counted and EndCommand is skipped,
			// so the pending counter stays balanced.
			if (!BeginCommand())
				return Task.CompletedTask;
			try
			{
				ExecCommand();
			}
			catch (ObjectDisposedException)
			{
				//do nothing
			}
			catch (Exception e)
			{
				LogError(e, "Can't execute seek command");
			}
			finally
			{
				EndCommand();
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Every true result must be matched by exactly one EndCommand call, or
		/// PendingArchiveRequestCount stays raised.
		/// </summary>
		protected virtual bool BeginCommand()
		{
			int viewportId, ngpViewportId;
			if (!IsRequestActual(out viewportId, out ngpViewportId))
				return false;
			generateTraceId();
			Interlocked.Increment(ref Data.PendingArchiveRequestCount);
			LogTrace(string.Format("Begin command for requestId={0}", RequestId));
			return true;
		}

		protected virtual void ExecCommand()
		{
			TrySeekExecute();
		}

		protected virtual void EndCommand()
		{
			Interlocked.Decrement(ref Data.PendingArchiveRequestCount);
			LogTrace("End command");
		}

		protected virtual bool TrySeekExecute()
		{
			int viewportId, ngpViewportId;
			if (!IsRequestActual(out viewportId, out ngpViewportId))
				return false;
			// Tags the iterator with this request id, so that later frames can be matched to the
			// seek that asked for them.
			Data.ArchiveIterator.SetCookie(RequestId);
			var isReverse = _seekPosition == SeekPosition.AfterFrame;
			var positionString = _positionUtc.ToLocalTime().ToShortString();
			var cameraName = Data.CameraAdapter.Identity.DisplayId.Value;
			// AfterFrame selects EndOfPreviousFrame. Otherwise isPrecise chooses between
			// StartOfCurrentFrame and PositionTolerance.
			var playModeType = isReverse ? FrameStartPosition.EndOfPreviousFrame :
				_isPrecise ? FrameStartPosition.StartOfCurrentFrame : FrameStartPosition.PositionTolerance;
			LogDebug(string.Format("Seek for viewport={0}, ngpViewport=#{1}, isEmbedded={2}, position={3}, reverse={4}, camera={5}, frameStartPosition={6}",
					viewportId, ngpViewportId,
					Data.Archives?.Any(archive => archive.IsEmbedded), positionString, isReverse,
					cameraName, playModeType));
			// The seek is relative to the range start. For example, a range beginning at 10:00:00
			// and a target of 10:00:05 give an offset of 5 seconds.
			var offsetTime = _positionUtc - Data.ArchiveIterator.Range.Begin;
			Data.ArchiveIterator.Seek(SeekPosition.Relative, offsetTime, playModeType);
			return true;
		}

		protected IEnumerable<VideoData> GetGroupMembers()
		{
			// Returns null when the model is not a VideoMonitorModel.
			return (_model as VideoMonitorModel)?.GetGroupMembers(Data);
		}

		/// <summary>
		/// Reports false when the viewport or ngp viewport id is -1, when the view is disconnected,
		/// or when the iterator is missing or disposed. It also reports false when the target time
		/// falls outside the inclusive range Begin to End. Both ids are output even when the result
		/// is false.
		/// </summary>
		protected bool IsRequestActual(out int viewportId, out int ngpViewportId)
		{
			viewportId = _model.GetInternalId(Data);
			ngpViewportId = _model.GetNgpViewportId(viewportId);
			if (viewportId == -1 || ngpViewportId == -1 ||
			    Data.IsDisconnected || Data.ArchiveIterator == null || Data.ArchiveIterator.IsDisposed)
				return false;
			var range = Data.ArchiveIterator.Range;
			if (_positionUtc < range.Begin || _positionUtc > range.End)
				return false;
			return true;
		}

		protected void LogError(Exception ex, string message) => Log.Error(ex, logMessage(message));
		protected void LogError(string message) => _logger.Error(logMessage(message));
		protected void LogInfo(string message) => _logger.Info(logMessage(message));
		protected void LogDebug(string message) => _logger.Debug(logMessage(message));
		protected void LogWarn(string message) => _logger.Warn(logMessage(message));
		protected void LogTrace(string message) => _logger.Trace(logMessage(message));

		/// <summary>
		/// Before the first BeginCommand, _traceId is null, so messages start with "(#) ".
		/// </summary>
		private string logMessage(string message) => "(#" + _traceId + ") " + message;

		private void generateTraceId()
		{
			// Lowercase hex of a random Guid's hash. It only tells apart the log lines of
			// different runs and is not unique.
			_traceId = Guid.NewGuid().GetHashCode().ToString("x");
		}

		private readonly ILogger _logger;
		private string _traceId;
	}
}
