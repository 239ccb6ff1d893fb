/*
 * Throttles two kinds of archive operation, range changes and position changes, by remembering
 * when each last went through and refusing a new one inside its window. Both public checks share
 * one private routine that compares the current time with that operation's own timestamp. An
 * allowed call moves the timestamp forward; a throttled call raises a pending flag that callers
 * read back through the properties. Position checks also store the latest requested time and seek
 * mode, so those values stay available after a throttled call.
 */
using System;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    public class DelayedArchiveOperationChecker
    {
        /// <summary>
        /// A range change passes at most once per 1000 ms and a position change at most once per
        /// 250 ms.
        /// </summary>
        private const int CHANGE_ARCHIVE_RANGE_THROTTLING_IN_MILLISECONDS = 1000;
        private const int CHANGE_ARCHIVE_POSITION_THROTTLING_IN_MILLISECONDS = 250;

        private DateTime _lastChangeArchiveRangeCall;
        private DateTime _lastChangeArchivePositionCall;
        private bool _isRangeUpdateNeeded;
        private bool _isPositionUpdateNeeded;

        public bool IsRangeUpdateNeeded { get { return _isRangeUpdateNeeded; } }
        public bool IsPositionUpdateNeeded { get { return _isPositionUpdateNeeded; } }
        public DateTime LastDelayedArchivePosition { get; private set; }
        public SeekPosition LastDelayedSeekPosition { get; private set; }

        public DelayedArchiveOperationChecker()
        {
            // MinValue makes the first call of each kind pass, because its difference from Now is
            // far above either window.
            _lastChangeArchiveRangeCall = _lastChangeArchivePositionCall = DateTime.MinValue;
            _isRangeUpdateNeeded = _isPositionUpdateNeeded = false;
        }

        public bool CheckArchivePosition(DateTime lastDelayedArchivePosition, SeekPosition lastDelayedSeekPosition)
        {
            // These are overwritten even when the call is throttled, so they always hold the
            // newest request.
            LastDelayedArchivePosition = lastDelayedArchivePosition;
            LastDelayedSeekPosition = lastDelayedSeekPosition;
            return checkDelayedOperation(ref _lastChangeArchivePositionCall, out _isPositionUpdateNeeded, CHANGE_ARCHIVE_POSITION_THROTTLING_IN_MILLISECONDS);
        }

        public bool CheckArchivRange()
        {
            return checkDelayedOperation(ref _lastChangeArchiveRangeCall, out _isRangeUpdateNeeded, CHANGE_ARCHIVE_RANGE_THROTTLING_IN_MILLISECONDS);
        }

        private bool checkDelayedOperation(ref DateTime lastCall, out bool updateNeeded, int changeOperationThrottling)
        {
            var delayedOperation = false;
            var difference = DateTime.Now - lastCall;
            // A negative difference means the clock moved backwards. The call is then allowed and
            // the timestamp is reset, so throttling does not block until the old time comes round
            // again.
            if (difference.TotalMilliseconds < 0)
            {
                lastCall = DateTime.Now;
                updateNeeded = false;
                delayedOperation = true;
            } 
            else if (difference.TotalMilliseconds >= changeOperationThrottling)
            {
                lastCall = DateTime.Now;
                updateNeeded = false;
                delayedOperation = true;
            }
            else
            {
                updateNeeded = true;
            }
            return delayedOperation;
        }
    }
}
