/*
 * Edits a search time filter that either covers the whole archive or a timeline range, and keeps
 * it in step with the archive controller. Changes to the radio button or the time edits reach
 * onChanged. It refills the parameter, sets the filter's timeline range and pushes the range to
 * the archive through the TwoSourcesLink. Changes to the archive range or selection come back
 * through onArchiveRangeChanged and refill the edits. The DataSource setter moves these
 * subscriptions from the old source to the new one.
 */
using System;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class TimeFilterPropertyView : ArchiveSearchPropertyView<TimeFilterParameter>
    {
        /// <summary>
        /// This records whether the last fillEdits found a selection. It decides both the radio
        /// label and where fillArchive writes.
        /// </summary>
        private bool _isSelectedRange;
        private RadioButton _radioRange = new RadioButton();
        private RadioButton _radioAll = new RadioButton();
        private TimeEdit _start = new TimeEdit();
        private TimeEdit _end = new TimeEdit();
        private TwoSourcesLink _editsArhiveLink;

        public TimeFilterPropertyView()
        {
            // fillEdits is the link's first side and fillArchive its second. FillFirst and
            // FillSecond are called from the two directions.
            _editsArhiveLink = new TwoSourcesLink(fillEdits, fillArchive);
            TableLayout layout = new TableLayout();
            Label desc = new Label(StringResources.ArchiveSearchRange_Description);
            layout.Add(desc, 0, 0);
            _radioRange.Text = StringResources.ArchiveSearchRange_TimelineRange;
            _radioRange.Margin = new global::System.Windows.Forms.Padding(10, 0, 2, 2);
            layout.Add(_radioRange, 0, 1);
            _radioAll.Text = StringResources.ArchiveSearchRange_WholeRange;
            _radioAll.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 0);
            _radioAll.IsChecked = true;
            layout.Add(_radioAll, 1, 1);
            _start.ValueChanged += onChanged;
            _end.ValueChanged += onChanged;
            _radioAll.CheckedChanged += onChanged;

            Layout = layout;
        }

        protected override async Task FillControls()
        {
            if (Parameter.AllArchive)
                _radioAll.IsChecked = true;
            else
                _radioRange.IsChecked = true;
            _start.Time = Parameter.Start;
            _end.Time = Parameter.End;
        }
        protected override void FillData()
        {
            Parameter.AllArchive = _radioAll.IsChecked;
            // AllArchive and Range are stored separately, so the edited range is kept while
            // whole-archive mode is on.
            Parameter.Range = TimeRange.Normalized(_start.Time, _end.Time);
        }

        public override object DataSource
        {
            set
            {
                // Assigning the same source again does nothing, so handlers are not added twice.
                if (Source != value)
                {
                    // Handlers are removed from the old controller before the source is replaced,
                    // so its events no longer reach this view.
                    if (Source != null)
                    {
                        Source.ArchiveController.RangeChanged -= onArchiveRangeChanged;
                        Source.ArchiveController.SelectionManager.SelectionChanged -= onArchiveRangeChanged;
                    }
                    base.DataSource = value;
                    if (Source != null)
                    {
                        Source.ArchiveController.RangeChanged += onArchiveRangeChanged;
                        Source.ArchiveController.SelectionManager.SelectionChanged += onArchiveRangeChanged;
                    }
                }
            }
        }

        private bool isSelectedRange
        {
            set
            {
                // The radio label changes only when the mode actually flips.
                if (_isSelectedRange != value)
                {
                    _isSelectedRange = value;
                    _radioRange.Text = _isSelectedRange ?
                        StringResources.ArchiveSearchRange_SelectedTimelineRange :
                        StringResources.ArchiveSearchRange_TimelineRange;
                }
            }

        }

        private void onChanged(object sender, EventArgs e)
        {
            RefillData();
            // RealRange is read after RefillData so the filter gets the range from the values just
            // stored.
            Source.Filter.TimelineRange = Parameter.RealRange;
            _editsArhiveLink.FillSecond();
        }

        private void fillArchive()
        {
            // A selection seen by the last fillEdits is updated. Otherwise the visible archive
            // range is changed.
            if (_isSelectedRange)
                Source.ArchiveController.SelectionManager.SetSelection(Parameter.Range);
            else
                Source.ArchiveController.ChangeArchiveRange(Parameter.Range);
        }

        private void fillEdits()
        {
            // A selection with a zero-tick span counts as no selection. For example, an empty
            // selection makes the edits show ArchiveRange and the label read as the plain timeline
            // range.
            isSelectedRange = Source.ArchiveController.CurrentSelection.Span.Ticks != 0;
            TimeRange range = _isSelectedRange ?
                Source.ArchiveController.CurrentSelection :
                Source.ArchiveController.ArchiveRange;
            _start.Time = range.Begin;
            _end.Time = range.End;
        }

        private void onArchiveRangeChanged(object sender, EventArgs e)
        {
            _editsArhiveLink.FillFirst();
        }
    }
}
