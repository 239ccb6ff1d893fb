/*
 * Edits a time span with a time-only editor and clamps it between MinValue and MaxValue. On an
 * editor change, the handler is unhooked, the value is clamped, the handler is re-hooked, and
 * RefillData is called. InitDuration clamps in the same way and then writes ValueField directly.
 * GetStatus renders hours, minutes and seconds as localized words. The subclasses below change
 * only the caption or the bounds: one caps the value at 30 seconds, and another sets a 2-minute
 * floor and starts at it.
 */
#region Usings

using System;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.Rules_Timeout))]
    public class TimeoutPropertyView : ValuePropertyView<TimeSpan>
    {
        public TimeoutPropertyView()
        {
            var table = new Layouts.TableLayout();

            table.Add(Label, 0, 0);
            table.Add(new Layouts.Separator(), 1, 0);

            _timeEdit.SetTimeOnly();
            _timeEdit.ValueChanged += timeEdit_ValueChanged;

            table.Add(_timeEdit, 2, 0);

            table.Padding = LAYOUT_PADDING;

            Layout = table;
            Caption = CaptionAttribute.GetCaption(GetType());
        }

        private readonly TimeEdit _timeEdit = new TimeEdit();

        /// <summary>
        /// A MaxValue of TimeSpan.Zero, which is the default, means no upper bound. MinValue has no
        /// such special case.
        /// </summary>
        public TimeSpan MinValue { get; set; }
        public TimeSpan MaxValue { get; set; }

        public void InitDuration(TimeSpan duration)
        {
            // Unhooked so that setting Duration and clamping here do not re-enter
            // timeEdit_ValueChanged.
            _timeEdit.ValueChanged -= timeEdit_ValueChanged;

            _timeEdit.Duration = duration;
            NormalizeDuration();
            FillData();

            _timeEdit.ValueChanged += timeEdit_ValueChanged;
        }

        protected override void FillData() => ValueField = _timeEdit.Duration;

        protected override async Task FillControls() => InitDuration(ValueField);

        private void timeEdit_ValueChanged(object o, EventArgs e)
        {
            // Unhooking stops the write made by NormalizeDuration from firing this handler again.
            _timeEdit.ValueChanged -= timeEdit_ValueChanged;
            NormalizeDuration();
            _timeEdit.ValueChanged += timeEdit_ValueChanged;
            RefillData();
        }

        private void NormalizeDuration()
        {
            // The maximum is checked first and returns early, so when the bounds conflict the
            // maximum wins. For example, with MaxValue at 30 s, 45 s becomes 30 s.
            if (MaxValue != TimeSpan.Zero && _timeEdit.Duration > MaxValue)
            {
                _timeEdit.Duration = MaxValue;
                return;
            }

            if (_timeEdit.Duration < MinValue)
            {
                _timeEdit.Duration = MinValue;
            }
        }

        public override string GetStatus()
        {
            var value = _timeEdit.Duration;
            // Only the hour, minute and second components are used. Days and milliseconds are
            // dropped, so 1 day 2 h shows only as 2 hours.
            var amounts = new[] { value.Hours, value.Minutes, value.Seconds };

            var unitNames = new[] { "Hours", "Minutes", "Seconds" };
            // Each unit's three word forms are read from resource keys made of the unit name plus
            // a suffix, such as Minutes1, Minutes2 and Minutes5. WordFormSelector then picks one
            // form by the amount.
            var suffixes = new[] { "1", "2", "5" };

            var parts = new global::System.Collections.Generic.List<string>();

            for (var i = 0; i < amounts.Length; i++)
            {
                // Zero units are skipped. For example, 1 h 0 min 5 s gives two parts, and a zero
                // duration gives none.
                if (amounts[i] > 0)
                {
                    var forms = suffixes.Select(suffix => StringResources.ResourceManager.GetString(unitNames[i] + suffix, StringResources.Culture)).ToArray();
                    parts.Add($"{amounts[i]} {WordFormSelector.Select(amounts[i], forms[0], forms[1], forms[2])}");
                }
            }

            return parts.JoinToString(" ", false);
        }
    }

    [Caption(nameof(StringResources.AutomaticRule_RecordToArchive_WriteToArchiveBeforeName))]
    public class AlertShiftPropertyView : TimeoutPropertyView { }

    [Caption(nameof(StringResources.Rule_CheckDepth))]
    public class CheckDepthPropertyView : TimeoutPropertyView { }

    [Caption(nameof(StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BufferingTimeProperty))]
    public class PreRecordPropertyView : TimeoutPropertyView
    {
        public PreRecordPropertyView()
        {
            MaxValue = new TimeSpan(0, 0, 30);
        }
    }

    [Caption(nameof(StringResources.AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSecondsGroupBox))]
    public class AlertPendingMaxTimeSecondsPropertyView : TimeoutPropertyView
    {
        public AlertPendingMaxTimeSecondsPropertyView()
        {
            MinValue = new TimeSpan(0, 2, 0);
            // Starts the editor at the 2-minute floor. InitDuration also stores this value in
            // ValueField.
            InitDuration(MinValue);
        }
    }
}
