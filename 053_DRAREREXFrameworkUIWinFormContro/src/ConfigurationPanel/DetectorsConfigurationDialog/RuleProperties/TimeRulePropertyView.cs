/*
 * Rule property editor for a duration held between a minimum and a maximum and shown in a
 * TimeSpanPicker formatted as H:mm:ss. The constructor maps the bounds onto the picker's MinDate
 * and MaxDate as offsets from DateTimePicker.MinimumDateTime. Incoming values pass through
 * MathHelper.FitToInterval with those bounds before being written. Each picker change raises
 * PropertyValueChanged and then updates the editing status through the base class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties
{
	public class TimeRulePropertyView : BaseRulePropertyView<ValueContainer<TimeSpan>>
	{
		private readonly TimeSpan _minimumValue;
		private readonly TimeSpan _maximumValue;

		#region Private methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			_valueTime = new TimeSpanPicker();
			SuspendLayout();
			// 
			// _valueTime
			// 
			_valueTime.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
				| AnchorStyles.Left)));
			_valueTime.CustomFormat = "H:mm:ss";
			_valueTime.Format = DateTimePickerFormat.Custom;
			_valueTime.Location = new Point(69, 21);
			_valueTime.Name = "_valueTime";
			_valueTime.ShowUpDown = true;
			_valueTime.Size = new Size(81, 24);
			_valueTime.TabIndex = 1;
			_valueTime.TimeSpanValue = TimeSpan.Parse("10:08:31.3230000");
			_valueTime.Value = new DateTime(1753, 1, 1, 10, 8, 31, 323);
			// 
			// TimeRulePropertyView
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_valueTime);
			Name = "TimeRulePropertyView";
			Size = new Size(277, 51);
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		#endregion

		#region Контрол для редактирования значения

		private IContainer components;
		private TimeSpanPicker _valueTime;

		public override string TextValue
		{
			get { return _valueTime.TimeSpanValue.ToString(); }
		}

		#endregion

		#region Value member

		public override ValueContainer<TimeSpan> Value
		{
			// Each read wraps the picker's current value in a new container, so changing the
			// returned object does not touch the picker.
			get { return new ValueContainer<TimeSpan>(_valueTime.TimeSpanValue); }
			set
			{
				var timeSpan = MathHelper.FitToInterval(value.Value, _minimumValue, _maximumValue);
				var fixedValue = timeSpan;
				if (_valueTime.TimeSpanValue != fixedValue)
				{
					// The flag lets UpdateEditingStatus, reached through the picker's
					// ValueChanged, return early when the status is still the unmodified one.
					SupressUpdateStatus = true;
					_valueTime.TimeSpanValue = fixedValue.Subtract(_minimumValue);
					SupressUpdateStatus = false;
				}
			}
		}
		#endregion

		#region Construction & Destruction

		public TimeRulePropertyView()
		{
			InitializeComponent();
			_valueTime.ValueChanged += valueTime_ValueChanged;
			UpdateIsValid();
		}

		public TimeRulePropertyView(TimeSpan minimumValue, TimeSpan maximumValue, bool optional = false,
				ValueContainer<TimeSpan> defaultValue = null)
				: this()
		{
			Guard.Verify(maximumValue >= minimumValue, "[TimeRulePropertyView]: Maximum of time duration is less than minimum.",
					new object[0]);
			// Example: a minimum of 0:00:30 gives a MinDate of DateTimePicker.MinimumDateTime plus
			// 30 seconds; the maximum is mapped the same way.
			_valueTime.MinDate = new DateTime(DateTimePicker.MinimumDateTime.Ticks + minimumValue.Ticks);
			_minimumValue = minimumValue;
			_valueTime.MaxDate = new DateTime(DateTimePicker.MinimumDateTime.Ticks + maximumValue.Ticks);
			_maximumValue = maximumValue;

			// Set after this(), so InitializeComponent and UpdateIsValid have already run;
			// DefaultValue is stored last and is used when IsUsed later turns false.
			IsOptional = optional;
			DefaultValue = defaultValue;
		}

	
		#endregion

		private void valueTime_ValueChanged(object sender, EventArgs e)
		{
			// Listeners hear about the change before the editing status and background are
			// updated.
			OnPropertyValueChanged();
			UpdateEditingStatus(true);
		}
	}
}
