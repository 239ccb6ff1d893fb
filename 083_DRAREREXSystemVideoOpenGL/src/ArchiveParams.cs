/*
 * Holds archive playback state (position, visible range, selection, play speed, limit and
 * precision) and keeps position and ranges within the bounds set by an ITimelineRangeCorrector
 * taken from the service locator. Position, Range and Selection are passed through the corrector
 * on every set. When the corrector raises CorrectionRangeRequest, all three are corrected again.
 * Dispose removes that subscription. CantMoveFeather is raised when the corrector changed a
 * requested position while playback is not paused.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;

namespace DRAREREX.System.Video.OpenGL
{
    public class ArchiveParams : IDisposable
    {
        private TimeRange _range;
        private DateTime _position;
        private TimeRange _selection;
        private readonly ITimelineRangeCorrector _rangeCorrector;
        public DateTime MinDate => _rangeCorrector.MinDate();

        public event EventHandler CantMoveFeather;

        public DateTime Position
        {
            get => _position;
            set
            {
                if (_position != value)
                {
                    // The stored value is the corrected one, but the change check above compares
                    // the raw request with it. A request outside the bounds that corrects to the
                    // current position is therefore still corrected and stored again.
                    var nextValue = _rangeCorrector.CorrectPosition(value);
                    _position = nextValue;

                    // The constructor assigns Position before PlaySpeed, so during construction
                    // this reads PlaySpeed's default value.
                    if (nextValue != value && !PlaySpeed.IsPause)
                    {
                        onCantMoveFeather();
                    }
                }
            }
        }

        public TimeRange Range
        {
            get => _range;
            set
            {
                // Compares the raw incoming range with the already-corrected stored one. Selection
                // has no such check and is corrected on every set.
                if (_range == value)
                    return;

                _range = _rangeCorrector.CorrectRange(value);
            }
        }

        public TimeRange Selection
        {
            get => _selection;
            set => _selection = _rangeCorrector.CorrectRange(value);
        }

        public PlaySpeed PlaySpeed { get; set; }

        public int Limit { get; set; }

        public TimeSpan Precision { get; set; }

        public ArchiveParams(DateTime position, TimeRange range, TimeRange selection, PlaySpeed playSpeed, int limit, TimeSpan precision)
        {
            // Resolved once per instance, and the subscription lives until Dispose.
            _rangeCorrector = ServiceLocator.GetInstance<ITimelineRangeCorrector>();
            _rangeCorrector.CorrectionRangeRequest += rangeCorrector_CorrectionRequest;

            Position = position;
            Range = range;
            Selection = selection;
            PlaySpeed = playSpeed;
            Limit = limit;
            Precision = precision;
        }

        /// <summary>
        /// Each value is corrected here and then again by its setter if the setter runs. Range and
        /// Position setters skip work when the corrected value equals the stored one.
        /// </summary>
        private void rangeCorrector_CorrectionRequest(object sender, EventArgs e)
        {
            Range = _rangeCorrector.CorrectRange(Range);
            Position = _rangeCorrector.CorrectPosition(Position);
            Selection = _rangeCorrector.CorrectRange(Selection);
        }

        private void onCantMoveFeather() => CallHelper.Call(CantMoveFeather, this);

        public void Dispose()
        {
            _rangeCorrector.CorrectionRangeRequest -= rangeCorrector_CorrectionRequest;
        }
    }
}
