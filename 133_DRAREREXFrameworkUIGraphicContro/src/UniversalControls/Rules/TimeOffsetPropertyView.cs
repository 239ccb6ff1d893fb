/*
 * Edits a TimeSpan through a TimeSpanEdit placed beside a label. Edits move into ValueField
 * through FillData, and FillControls moves ValueField back into the edit. GetStatus formats the
 * hours, minutes and seconds with localized word forms.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.LocalizableResources;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption ("Rules_Timeout")]
	public class TimeOffsetPropertyView : ValuePropertyView<TimeSpan>
	{
		/// <summary>
		/// Zero means no upper limit.
		/// </summary>
		public TimeSpan MaxValue = TimeSpan.Zero;
		readonly TimeSpanEdit _timeEdit = new TimeSpanEdit ();

		public TimeOffsetPropertyView ()
		{
			var layout = new TableLayout ();
			layout.Add (Label, 0, 0);
			layout.Add (new Separator (), 1, 0);
			_timeEdit.ValueChanged += timeEdit_ValueChanged;
			layout.Add (_timeEdit, 2, 0);
			layout.Padding = LAYOUT_PADDING;
			Layout = layout;
			Caption = CaptionAttribute.GetCaption (GetType ());
		}

		void timeEdit_ValueChanged (object o, EventArgs e)
		{
			// An edit above the limit does not reach ValueField; the edit is set back to MaxValue
			// instead.
			if (MaxValue == TimeSpan.Zero || _timeEdit.TimeSpan <= MaxValue)
				RefillData ();
			else
				_timeEdit.TimeSpan = MaxValue;
		}

		protected override void FillData ()
		{
			ValueField = _timeEdit.TimeSpan;
		}

		protected async override Task FillControls ()
		{
			_timeEdit.TimeSpan = ValueField;
		}

		public override string GetStatus ()
		{
			var span = _timeEdit.TimeSpan;
			// Days are not included, so 1.02:00:00 reports only the 2 hours.
			int[] values = { span.Hours, span.Minutes, span.Seconds };
			string[] names = { "Hours", "Minutes", "Seconds" };
			string[] suffixes = { "1", "2", "5" };

			var results = new List<string>();
			for (int i = 0; i < values.Length; ++i)
			{
				if (values[i] <= 0)
					continue;
				// Builds resource keys such as "Hours1", "Hours2" and "Hours5", and
				// WordFormSelector picks the form for the count; 1:30:00 yields an hours part and
				// a minutes part joined by a space, with seconds skipped.
				var words = suffixes.Select(suffix => StringResources.ResourceManager.GetString(names[i] + suffix, StringResources.Culture)).ToArray();
				results.Add(values[i] + " " + WordFormSelector.Select(values[i], words[0], words[1], words[2]));
			}
			return StringHelper.Join(results, " ");
		}
	}
}
