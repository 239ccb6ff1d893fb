/*
 * Shows a popup dialog that pairs a month calendar, Gregorian or Persian depending on
 * configuration, with a time picker and keeps the two on the same date and time. Date clicks merge
 * the chosen day with the picker's time of day and raise PositionChanged. Time edits move the
 * calendar to the picker's day. While the dialog is shown, it listens to global mouse and hotkey
 * events. A click outside the dialog closes it with OK, and hotkeys move between picker fields or
 * step the day or month. On close, a Cancel restores the time captured at Show, and
 * PositionChanged is then raised with the picker's current value.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Calendar
{
	using global::System;
	using global::System.Linq;
	using global::System.Windows.Forms;

	using DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands;
	using DRAREREX.Framework.UI.Contracts.Factories;
	using DRAREREX.Framework.UI.Contracts.GraphicControls;
	using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
	using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
	using DRAREREX.Framework.UI.Contracts.Joystick;
	using DRAREREX.Framework.UI.Contracts.LayoutManager;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls;
	using DRAREREX.Framework.UI.Utility;
	using DRAREREX.Framework.Utility;
	using DRAREREX.Framework.Utility.DependencyInjector;

	public class DateTimeSelectorDialog : UI.GraphicControls.Dialog.BaseDialog, IDateTimeSelectorDialog
	{
		/// <summary>
		/// Created in createDateControl from the configured calendar type and hosted in the content
		/// panel through _dateControlAdapter.
		/// </summary>
		protected ICustomMonthCalendar DateControl;

		private readonly IConfigurationStorage _configurationStorage;
		private readonly ITimePicker _timePicker;

		/// <summary>
		/// Wraps the WinForms calendar so it can sit in ContentPanel; dateControl_SizeChanged keeps
		/// its size equal to the calendar's.
		/// </summary>
		private readonly IWinFormsControlAdapter<ICustomMonthCalendar> _dateControlAdapter;

		public DateTimeSelectorDialog(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer)
			: base(skinId, factory, renderer)
		{
			// Must be resolved before createDateControl, which reads CalendarType from it.
			_configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();

			createDateControl(factory);

			DateControl.DateChanged += dateControl_DateChanged;

			_dateControlAdapter = factory.CreateWinFormsControlAdapter(DateControl);
			_dateControlAdapter.Size = DateControl.Size;
			ContentPanel.Controls.Add(_dateControlAdapter);

			// Stays hidden until PerformLayout finds it placed away from the origin.
			DateControl.Visible = false;

			ContentPanel.Padding = new Padding(5, 5, 5, 5);

			// The calendar is pinned to the panel's top-left corner, and the time picker is placed
			// below it against the right edge.
			ContentPanelLayout.SetConstraint(Edge.Left, _dateControlAdapter, 0, Edge.Left, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.Top, _dateControlAdapter, 0, Edge.Top, ContentPanel);

			_timePicker = factory.CreateCalendarDateTimePicker(string.Empty);
			_timePicker.TimeChanged += timePicker_TimeChanged;
			ContentPanel.Controls.Add(_timePicker);

			ContentPanelLayout.SetConstraint(Edge.Right, _timePicker, 0, Edge.Right, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.Top, _timePicker, 0, Edge.Bottom, _dateControlAdapter);

			// The dialog buttons are positioned relative to the time picker.
			SetButtonsConstraint(_timePicker);

			Layer = factory.LayerFactory.GetDialogLayer();
		}

		/// <summary>
		/// When the pointer leaves the calendar, the dialog requests focus back and the outer root
		/// pane's container, if it is an IGraphicPane, releases the WinForms control focus.
		/// </summary>
		private void dateControlInnerControl_OnMouseLeave(object sender, EventArgs eventArgs)
		{
			RequestFocus();
			(GetRootPane().GetRootPane()?.PeerContainer as IGraphicPane)?.ReleaseWinFormsControlFocus();
		}

		/// <summary>
		/// Snapshot taken in Show and restored in OnClosed when the dialog is cancelled; it holds
		/// MinValue before the first Show.
		/// </summary>
		private DateTime _initialTime = DateTime.MinValue;

		#region IDateTimeSelectorDialog Members

		public event DataEventHandler<DateTime> PositionChanged;

		public ICustomMonthCalendar Calendar
		{
			get { return DateControl; }
		}

		public ITimePicker TimePicker
		{
			get { return _timePicker; }
		}

		/// <summary>
		/// Detaches every handler attached in the constructor, createDateControl and Show.
		/// </summary>
		public override void Dispose()
		{
			unsubscribeFromGlobalEvents();
			DateControl.DateChanged -= dateControl_DateChanged;
			DateControl.Control.SizeChanged -= dateControl_SizeChanged;
			DateControl.Control.MouseLeave -= dateControlInnerControl_OnMouseLeave;
			_timePicker.TimeChanged -= timePicker_TimeChanged;
			base.Dispose();
		}

		protected override void OnMouseWheel(ChainedMouseEventArgs e)
		{
			e.Trapped = true;
			base.OnMouseWheel(e);
		}

		protected override void PerformLayout()
		{
			base.PerformLayout();
			// Both coordinates must be non-zero, so a location of (0,5) still keeps the calendar
			// hidden.
			if (DateControl.Location.X != 0 && DateControl.Location.Y != 0)
			{
				DateControl.Visible = true;
			}
		}

		public void SetPosition(DateTime position)
		{
			// The picker is set first, so if SetDate raises DateChanged, the handler combines the
			// date with the new time rather than the old one.
			_timePicker.Time = position;
			DateControl.SetDate(position);
		}

		private void timePicker_TimeChanged(object sender, EventArgs e)
		{
			DateControl.SetDate(_timePicker.Time);
		}

		#endregion

		/// <summary>
		/// A click inside the calendar keeps the dialog open and only takes focus from the time
		/// picker. A click outside the dialog and all its descendants closes the dialog with OK.
		/// Other clicks inside the dialog do nothing here.
		/// </summary>
		private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
		{
			if (isControlInDateControl(e.WinFormControlWithMouse))
			{
				if (_timePicker.ContainsFocus)
				{
					_timePicker.ReleaseFocus();
				}
				return;
			}
			if (!e.ControlWithMouse.IsAncestor(this, true))
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		#region Overrides of BaseDialog

		public override void Show(IMouseSupport owner)
		{
			// Captured before showing, so a Cancel can undo every change made while the dialog is
			// open.
			_initialTime = _timePicker.Time;
			base.Show(owner);
			Size = PreferredSize;
			// Global handlers exist only while the dialog is shown; OnClosed removes them.
			subscribeToGlobalEvents();
		}

		protected override global::System.Drawing.Size GetPreferredSize(global::System.Drawing.Size proposedSize)
		{
			// For example, a layout of 200x150 plus 5-pixel padding on every side (10x10) gives
			// 210x160. With a 20-pixel caption, the result is 215 by 185.
			var contentPanelPreferredSize = ContentPanelLayout.GetPreferredLayoutSize(ContentPanel) + ContentPanel.Padding.Size;
			var captionHeight = CaptionBar.Size;
			return new global::System.Drawing.Size(contentPanelPreferredSize.Width + 5, contentPanelPreferredSize.Height + captionHeight.Height + 5);
		}

		protected override void OnClosed(EventArgs args)
		{
			unsubscribeFromGlobalEvents();
			// Only Cancel reverts the selection, yet PositionChanged is raised in every case with
			// the picker's view value.
			if (DialogResult == DialogResult.Cancel)
			{
				SetPosition(_initialTime);
			}
			onPositionChanged(_timePicker.GetTimeFromView());
			base.OnClosed(args);
		}

		#endregion

		/// <summary>
		/// Walks up the Parent chain. It returns true as soon as a control is the calendar, a
		/// RadioButton, or has ProductName "PersianDate". It returns false once it passes the top
		/// with null.
		/// </summary>
		private bool isControlInDateControl(Control control)
		{
			if (control == DateControl || control is RadioButton ||(control is not null && control.ProductName =="PersianDate"))
			{
				return true;
			}

			return control is not null && isControlInDateControl(control.Parent);
		}

		private void dateControl_DateChanged(object sender, DataEventArgs<DateTime> e)
		{
			// Keeps the picker's hour, minute, second and Kind. For example, clicking a day while
			// the picker shows 14:30:00 yields that day at 14:30:00.
			var date = new DateTime(e.Data.Year, e.Data.Month, e.Data.Day, _timePicker.Time.Hour, _timePicker.Time.Minute, _timePicker.Time.Second, _timePicker.Time.Kind);
			_timePicker.Time = date;
			onPositionChanged(date);
		}

		private void onPositionChanged(DateTime position)
		{
			CallHelper.Call(this, PositionChanged, position);
		}

		private void dateControl_SizeChanged(object sender, EventArgs e)
		{
			// Keeps the hosting adapter the same size as the calendar whenever the calendar
			// resizes.
			_dateControlAdapter.Size = DateControl.Size;
		}

		private void createDateControl(IUIControlsFactory factory)
		{
			// Any CalendarType other than Gregorian selects the Persian calendar.
			var isGregorian = _configurationStorage.CalendarType == CalendarType.Gregorian;
			DateControl = isGregorian ? factory.CreateCustomMonthCalendar() : factory.CreateCustomPersianMonthCalendar();
			DateControl.Control.SizeChanged += dateControl_SizeChanged;
			DateControl.Control.MouseLeave += dateControlInnerControl_OnMouseLeave;
		}

		private void subscribeToGlobalEvents()
		{
			// Called on each Show; the matching removal runs in OnClosed and Dispose.
			var hotKeys = ServiceLocator.GetInstance<IHotKeysInputManager>();
			hotKeys.CommandExecuteRequest += hotKeys_CommandExecuteRequest;

			var globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
			globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
		}

		/// <summary>
		/// Runs from both OnClosed and Dispose. Removing a handler that is not attached is a no-op
		/// for C# events, so a second call does nothing. The null checks tolerate services that are
		/// not registered.
		/// </summary>
		private void unsubscribeFromGlobalEvents()
		{
			var hotKeys = ServiceLocator.GetInstance<IHotKeysInputManager>();
			if (hotKeys is not null)
			{
				hotKeys.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
			}

			var globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
			if (globalEvents is not null)
			{
				globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
			}
		}

		private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
		{
			// Hotkey events are global, so they are ignored unless the dialog is attached to a
			// root pane whose form is the active form.
			if (GetRootPane() == null || GetRootPane().PeerContainer.FindForm() != Form.ActiveForm)
			{
				return;
			}

			switch (dataEventArgs.Command)
			{
				case SelectNextTimePicker:
					processSelectNextTimePicker();
					break;
				case SelectPreviuosTimePicker:
					processSelectPreviousTimePicker();
					break;
				case IncreaseCalendarTime:
					processIncreaseCalendarTime();
					break;
				case DecreaseCalendarTime:
					processDecreaseCalendarTime();
					break;
				case IncreaseCalendarMonth:
					processIncreaseCalendarMonth();
					break;
				case DecreaseCalendarMonth:
					processDecreaseCalendarMonth();
					break;
			}
		}

		/// <summary>
		/// Steps from the picker's current value. AddMonths clamps the day, so the 31st of March
		/// minus one month lands on the last day of February.
		/// </summary>
		private void processDecreaseCalendarMonth()
		{
			var monthBeforeSelected = TimePicker.Time;
			this.Calendar.SetDate(monthBeforeSelected.AddMonths(-1));
		}

		private void processIncreaseCalendarMonth()
		{
			var monthAfterSelected = TimePicker.Time;
			this.Calendar.SetDate(monthAfterSelected.AddMonths(1));
		}

		/// <summary>
		/// With no picker field selected, the hotkey moves the calendar by one day; otherwise it
		/// lowers the selected field.
		/// </summary>
		private void processDecreaseCalendarTime()
		{
			var selectedPicker = getSelectedCalendarPicker();
			if (selectedPicker == null)
			{
				var selectedTime = TimePicker.Time;
				this.Calendar.SetDate(selectedTime.AddDays(-1d));
			}
			else
			{
				selectedPicker.DecreaseValue();
			}
		}

		private void processIncreaseCalendarTime()
		{
			var selectedPicker = getSelectedCalendarPicker();
			if (selectedPicker == null)
			{
				var selectedTime = TimePicker.Time;
				this.Calendar.SetDate(selectedTime.AddDays(1d));
			}
			else
			{
				selectedPicker.IncreaseValue();
			}
		}

		/// <summary>
		/// Returns null when no picker field is selected.
		/// </summary>
		private IPicker getSelectedCalendarPicker()
		{
			return this.TimePicker.Pickers.FirstOrDefault(picker => picker.IsSelected);
		}

		/// <summary>
		/// Moves the selection backwards. With three fields, no selection goes to index 2, and
		/// index 0 leaves the pickers, clears the selection and focuses the calendar.
		/// </summary>
		private void processSelectPreviousTimePicker()
		{
			var calendarPickers = this.TimePicker.Pickers;
			var selectedPicker = calendarPickers.FirstOrDefault(picker => picker.IsSelected);
			var lastCalendarPickerIndex = calendarPickers.Count - 1;
			if (selectedPicker == null)
			{
				this.TimePicker.SetSelectedPicker(calendarPickers[lastCalendarPickerIndex]);
			}
			else
			{
				var nextCalendarPickerIndex = calendarPickers.IndexOf(selectedPicker) - 1;
				if (nextCalendarPickerIndex < 0)
				{
					this.Calendar.Control.Focus();
					this.TimePicker.SetSelectedPicker(null);
				}
				else
				{
					this.TimePicker.SetSelectedPicker(calendarPickers[nextCalendarPickerIndex]);
				}
			}
		}

		/// <summary>
		/// Mirrors processSelectPreviousTimePicker. No selection goes to index 0, and moving past
		/// the last field clears the selection and focuses the calendar.
		/// </summary>
		private void processSelectNextTimePicker()
		{
			var calendarPickers = this.TimePicker.Pickers;
			var selectedPicker = calendarPickers.FirstOrDefault(picker => picker.IsSelected);
			if (selectedPicker == null)
			{
				this.TimePicker.SetSelectedPicker(calendarPickers[0]);
			}
			else
			{
				var nextCalendarPickerIndex = calendarPickers.IndexOf(selectedPicker) + 1;
				if (nextCalendarPickerIndex >= calendarPickers.Count)
				{
					this.Calendar.Control.Focus();
					this.TimePicker.SetSelectedPicker(null);
				}
				else
				{
					this.TimePicker.SetSelectedPicker(calendarPickers[nextCalendarPickerIndex]);
				}
			}
		}
	}
}
