/*
 * Turns an archive group breakpoint at one edge of a time range into a delayed seek of the shared
 * archive iterator, so that playback loops over that range. ResetBreakpoint registers this handler
 * with an ArchiveGroupWrap. The group then calls OnBreakpoint, which arms a one-shot timer. The
 * timer callback seeks the iterator back to the range start. A counter stops a second breakpoint
 * from arming another timer while one is pending. The disposed flag makes callbacks that start
 * after Dispose skip their seek.
 */
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using System;
using System.Threading;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using TimeRange = DRAREREX.Framework.Utility.TimeRange;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class CycleHandler : GroupEventHandlerBase
    {
        private TimeRange _range;
        private bool _reverse;
        /// <summary>
        /// Id returned by AddBreakpoint; 0 means that no breakpoint is registered.
        /// </summary>
        private int _breakpointId;
        private bool _disposed;
        private Timer _timer;
        /// <summary>
        /// Gate for OnBreakpoint: 1 while a timer callback is pending, 0 otherwise.
        /// </summary>
        private int _breakpointCount;

        public CycleHandler(IArchiveIterator archiveIterator, TimeRange range)
            : base(archiveIterator)
        {
            _reverse = false;
            _range = range;
        }

        internal bool HasCycle()
        {
            // A default Begin or an End in year 9999 marks an open range, and then no breakpoint
            // is placed.
            return default(DateTime) != _range.Begin &&
                   DateTime.MaxValue.Year != _range.End.Year;
        }

        internal void ResetBreakpoint(bool reverse, TimeRange range, ArchiveGroupWrap archiveGroup)
        {
            // Compares against the values from the constructor or the previous call; unchanged
            // settings keep the current breakpoint and timer.
            if (_reverse == reverse && _range == range)
            {
                return;
            }

            _reverse = reverse;
            _range = range;

            archiveGroup.RemoveBreakpoint(_breakpointId);
            _breakpointId = 0;

            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            if (HasCycle())
            {
                // Forward play stops at range.End and reverse play at range.Begin; AddBreakpoint
                // yields 0 if the group was destroyed.
                _breakpointId = archiveGroup.AddBreakpoint((reverse ? range.Begin : range.End).ToPosixString(), this);
            }
        }

        public override void OnBreakpoint()
        {
            if (_disposed)
            {
                return;
            }

            // Only the call that raises the count from 0 to 1 arms a timer; any other call undoes
            // its increment and returns.
            if (Interlocked.Increment(ref _breakpointCount) != 1)
            {
                decrementBreakpointCount();
                return;
            }

            // A range shorter than one second waits 1000 ms, any other range 250 ms; e.g. a 500 ms
            // range gives 1000 and a ten-minute range gives 250.
            bool nextUTC = _range.Begin.AddMilliseconds(1000d) > _range.End;

            // Timeout.Infinite as the period makes the timer fire once.
            _timer = new Timer(breakpointProc, this, nextUTC ? 1000 : 250, Timeout.Infinite);
        }

        private void breakpointProc(object state)
        {
            try
            {
                if (!_disposed)
                {
                    // With no breakpoint id the seek goes by timestamp; otherwise reverse play
                    // jumps to Last and forward play to First.
                    var position = _breakpointId == 0
                        ? SeekPosition.Timestamp
                        : _reverse
                            ? SeekPosition.Last
                            : SeekPosition.First;
                    m_archiveIterator.Seek(position, TimeSpan.Zero, _reverse ? FrameStartPosition.StartOfCurrentFrame : FrameStartPosition.EndOfPreviousFrame);
                }
            }
            catch
            {
                return;
            }
            finally
            {
                // Reopens the gate for the next breakpoint even when Seek throws.
                decrementBreakpointCount();
            }
        }

        public override void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // Set first, so that timer callbacks starting after this point skip their seek.
            _disposed = true;
            if (_timer != null)
            {
                _timer.Dispose();
            }

            base.Dispose();
        }

        private void decrementBreakpointCount()
        {
            if (_breakpointCount < 0)
            {
                return;
            }

            Interlocked.Decrement(ref _breakpointCount);
        }
    }
}
