/*
 * Keeps a duration in whole minutes and shows it as three day, hour and minute spin fields with
 * suffix labels. Setting Value clamps it to MinValueInMinutes..MaxValueInMinutes, then rewrites
 * the fields. Editing a field works the other way: it carries minutes into hours and hours into
 * days, rebuilds the total, clamps it, and stores it. ValueChanged is raised only when the stored
 * total actually changes. The _isUpdatingControls flag marks field writes made by this code, so
 * those writes are not read back as user edits.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PermissionsConfigurationDialog
{
	public partial class DayHourMinutePicker : UserControl
	{
		private const int MINUTES_PER_HOUR = 60;
		private const int MINUTES_PER_DAY = MINUTES_PER_HOUR * 24;

		/// <summary>
		/// Total minutes; changed only by the Value setter or by updateTotalMinutes.
		/// </summary>
		private int _value;
		private bool _isUpdatingControls;

		[DefaultValue(int.MaxValue)]
		public int MaxValueInMinutes { get; set; } = int.MaxValue;

		public DayHourMinutePicker()
		{
			InitializeComponent();
			updateLocalizedTexts();
		}

		[DefaultValue(0)]
		public int MinValueInMinutes { get; set; }

		[Bindable(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int Value
		{
			get => _value;

			set
			{
				// For example, with limits 0..1000, setting 1500 stores 1000; setting the current
				// value again does nothing and raises no event.
				var clampedValue = clampValue(value);
				if (clampedValue == _value)
				{
					return;
				}
				_value = clampedValue;
				updateControlsFromValue();
				OnValueChanged();
			}
		}

		public event EventHandler ValueChanged;

		protected virtual void OnValueChanged()
		{
			ValueChanged?.Invoke(this, EventArgs.Empty);
		}
		private int clampValue(int value)
		{
			return Math.Min(MaxValueInMinutes, Math.Max(MinValueInMinutes, value));
		}
		
		private void updateControlsFromValue()
		{
			// Without this flag, each of the three writes below would call upDown_ValueChanged and
			// recompute a total from half-updated fields.
			_isUpdatingControls = true;
			try
			{
				var timeSpan = TimeSpan.FromMinutes(_value);

				// For example, 1500 minutes gives 1 day, 1 hour and 0 minutes, because 1500 - 1440
				// = 60.
				_daysUpDown.Value = (int)timeSpan.TotalDays;
				_hoursUpDown.Value = timeSpan.Hours;
				_minutesUpDown.Value = timeSpan.Minutes;

				updateLocalizedTexts();
			}
			finally
			{
				_isUpdatingControls = false;
			}
		}

		private void updateLocalizedTexts()
		{
			_daysLabel.Text = ((int)_daysUpDown.Value).GetDaySuffix();
			_hoursLabel.Text = ((int)_hoursUpDown.Value).GetHourSuffix();
			_minutesLabel.Text = ((int)_minutesUpDown.Value).GetMinuteSuffix();
		}

		private void upDown_ValueChanged(object sender, EventArgs e)
		{
			if (_isUpdatingControls || !(sender is NumericUpDown upDown))
			{
				return;
			}

			// The carry must run before the total is recomputed, so the total is read from
			// normalised fields.
			handleTimeOverflow(upDown);
			updateTotalMinutes();
		}

		private void updateTotalMinutes()
		{
			try
			{
				var totalMinutes = calculateTotalMinutes();

				// Out-of-range totals are written back to the fields, so the display matches the
				// stored value.
				if (isOutOfRange(totalMinutes))
				{
					totalMinutes = clampAndUpdateControls(totalMinutes);
				}
				if (totalMinutes != _value)
				{
					_value = totalMinutes;
					updateLocalizedTexts();
					OnValueChanged();
				}
			}
			catch (OverflowException)
			{
				// If a field value cannot be turned into an int, the fields are reset from the
				// last stored total.
				updateControlsFromValue();
			}
		}

		private int calculateTotalMinutes()
		{
			// For example, 1 day, 2 hours and 3 minutes gives 1440 + 120 + 3 = 1563.
			return (int)_daysUpDown.Value * MINUTES_PER_DAY +
				   (int)_hoursUpDown.Value * MINUTES_PER_HOUR +
				   (int)_minutesUpDown.Value;
		}

		private bool isOutOfRange(int minutes)
		{
			return minutes < MinValueInMinutes || minutes > MaxValueInMinutes;
		}

		/// <summary>
		/// Shows the clamped total in the fields and returns it.
		/// </summary>
		private int clampAndUpdateControls(int totalMinutes)
		{
			_isUpdatingControls = true;
			try
			{
				var clampedMinutes = clampValue(totalMinutes);
				var timeSpan = TimeSpan.FromMinutes(clampedMinutes);

				_daysUpDown.Value = (int)timeSpan.TotalDays;
				_hoursUpDown.Value = timeSpan.Hours;
				_minutesUpDown.Value = timeSpan.Minutes;

				updateLocalizedTexts();
				return clampedMinutes;
			}
			finally
			{
				_isUpdatingControls = false;
			}
		}

		private void handleTimeOverflow(NumericUpDown upDown)
		{
			if (upDown == _minutesUpDown)
			{
				handleMinutesOverflow();
			}
			else if (upDown == _hoursUpDown)
			{
				handleHoursOverflow();
			}
			else if (upDown == _daysUpDown)
			{
				handleDaysUnderflow();
			}
		}

		private void handleMinutesOverflow()
		{
			if (_minutesUpDown.Value >= _minutesUpDown.Maximum)
			{
				_isUpdatingControls = true;
				// Only the reset is silenced; the hour change below is a normal edit, so it runs
				// its own carry and total update. For example, 23:59 plus one minute ends as 1
				// day, 0 hours, 0 minutes.
				_minutesUpDown.Value = 0;
				_isUpdatingControls = false;
				_hoursUpDown.Value++;
			}
			else if (_minutesUpDown.Value < 0)
			{
				_isUpdatingControls = true;
				_minutesUpDown.Value = _minutesUpDown.Maximum - 1;
				_isUpdatingControls = false;
				_hoursUpDown.Value--;
			}
		}

		private void handleHoursOverflow()
		{
			if (_hoursUpDown.Value >= _hoursUpDown.Maximum)
			{
				_isUpdatingControls = true;
				_hoursUpDown.Value = 0;
				_isUpdatingControls = false;
				_daysUpDown.Value++;
			}
			else if (_hoursUpDown.Value < 0 && _daysUpDown.Value > 0)
			{
				// With days at 0, hours stay at -1, and updateTotalMinutes then clamps the
				// negative total.
				_isUpdatingControls = true;
				_hoursUpDown.Value = _hoursUpDown.Maximum - 1;
				_isUpdatingControls = false;
				_daysUpDown.Value--;
			}
		}

		private void handleDaysUnderflow()
		{
			// With no days or hours, minutes below the minimum lift the fields to the minimum.
			if (_daysUpDown.Value <= 0 &&
				_hoursUpDown.Value <= 0 &&
				_minutesUpDown.Value < MinValueInMinutes)
			{
				clampAndUpdateControls(MinValueInMinutes);
			}
		}

		private void upDown_Validating(object sender, CancelEventArgs e)
		{
			if (!(sender is NumericUpDown upDown))
			{
				return;
			}
			// An empty or non-integer entry is set back to 0, and the cancel keeps focus in the
			// field.
			if (upDown.Text.IsNullOrEmpty() || !Int32.TryParse(upDown.Text, out var parsedValue))
			{
				upDown.Value = 0;
				e.Cancel = true;
			}
		}
	}
}
