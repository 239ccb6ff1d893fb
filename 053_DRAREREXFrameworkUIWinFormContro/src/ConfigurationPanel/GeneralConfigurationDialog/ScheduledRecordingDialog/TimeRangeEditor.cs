/*
 * Edits a scheduled-recording zone by pairing a list-style editor (_zoneControl) with a weekly
 * grid (_weeklyViewControl) inside a headed group box. Assigning Zone clears the grid, hands the
 * zone to the editor, rebuilds the grid from the zone's intervals and enables the control only for
 * a non-null zone. Changes raised by the editor (selection, added or removed days and intervals,
 * updated times) are mirrored into the grid, and clicks in the grid are routed back to the editor.
 * The editor's SelectedInterval is the one current selection both views follow. Most image
 * properties forward straight to one of the two child controls, and editor event subscriptions
 * made in the constructor are removed in Dispose.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
	using DRAREREX.Framework.UI.Contracts.ThemeManagement;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
	using DRAREREX.Framework.UI.GraphicControls;
	using DRAREREX.Framework.UI.LocalizableResources;
	using DRAREREX.Framework.UI.OEM;
	using DRAREREX.Framework.UI.Utility;
	using DRAREREX.Framework.Utility;
	using DRAREREX.Framework.Utility.DependencyInjector;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	/// <summary>
	/// Represents time range editor.
	/// </summary>
	public class TimeRangeEditor : 
		UserControl,
		ITimeRangeEditor,
		IThemeable
    {
		/// <summary>
		/// Returned by SkinId for every instance; as a static, non-readonly field, one assignment
		/// changes it for all editors at once.
		/// </summary>
		public static string SCHEDULING_RECORDING_DIALOG_SKIN = "{3BC80153-FE4C-472E-B888-5062716A0F0A}";

		/// <summary>
		/// InitializeComponent must run first, because every following line dereferences child
		/// controls it creates; the header text set last replaces the designer's placeholder text.
		/// </summary>
		public TimeRangeEditor()
		{
			InitializeComponent();

            _groupBox1.InnerPanel.SetDoubleBuffer();

            setupControls();
			subscribeZoneControlEvents();

			_groupBox1.HeaderText = StringResources.ScheduledRecordingZone_TimeIntervals;	
		}

		private void setupControls()
		{
			// In design mode the designer's font and grid colour are kept, so the runtime-only
			// factory and OEM tuning are not touched there.
			if(this.IsDesignMode()) return;

			_groupBox1.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25f, FontStyle.Regular, GraphicsUnit.Point, 1);
			_weeklyViewControl.BackColor = OemUiTuning.LightBlueSteelColor;
		}

		#region ITimeRangeEditor properties

		/// <summary>
		/// Gets or sets the time range to be edited.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IScheduledRecordingZone Zone
		{
			// The zone is held by the editor control, not by a field here, so reading it always
			// reflects what the editor currently has.
			get { return _zoneControl.Zone; }
			// The editor must receive the zone before the grid is rebuilt, because
			// reinitializeWeeklyView reads it back from _zoneControl; a null zone leaves the grid
			// empty and disables the whole control.
			set
			{
				_weeklyViewControl.Clear();
				_zoneControl.Zone = value;
				updateDisplayName();
				reinitializeWeeklyView();

				this.Enabled = value != null;
			}
		}

		/// <summary>
		/// Gets or sets image for page down button - normal state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image PageDownButtonImageNormal
		{
			get { return _zoneControl.PageDownButtonImageNormal; }
			set { _zoneControl.PageDownButtonImageNormal = value; }
		}

		/// <summary>
		/// Gets or sets image for page down button - hovered state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image PageDownButtonImageHovered
		{
			get { return _zoneControl.PageDownButtonImageHovered; }
			set { _zoneControl.PageDownButtonImageHovered = value; }
		}

		/// <summary>
		/// Gets or sets image for page down press - pressed state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image PageDownButtonImagePressed
		{
			get { return _zoneControl.PageDownButtonImagePressed; }
			set { _zoneControl.PageDownButtonImagePressed = value; }
		}

		/// <summary>
		/// Gets or sets image for down button - normal state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image DownButtonImageNormal
		{
			get { return _zoneControl.DownButtonImageNormal; }
			set { _zoneControl.DownButtonImageNormal = value; }
		}

		/// <summary>
		/// Gets or sets image for down button - hovered state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image DownButtonImageHovered
		{
			get { return _zoneControl.DownButtonImageHovered; }
			set { _zoneControl.DownButtonImageHovered = value; }
		}

		/// <summary>
		/// Gets or sets image for down button - pressed state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image DownButtonImagePressed
		{
			get { return _zoneControl.DownButtonImagePressed; }
			set { _zoneControl.DownButtonImagePressed = value; }
		}

		/// <summary>
		/// Gets or sets image for page up buttons - normal state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image PageUpButtonImageNormal
		{
			get { return _zoneControl.PageUpButtonImageNormal; }
			set { _zoneControl.PageUpButtonImageNormal = value; }
		}

		/// <summary>
		/// Gets or sets image for page up buttons - hovered state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image PageUpButtonImageHovered
		{
			get { return _zoneControl.PageUpButtonImageHovered; }
			set { _zoneControl.PageUpButtonImageHovered = value; }
		}

		/// <summary>
		/// Gets or sets image for page up buttons - pressed state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image PageUpButtonImagePressed
		{
			get { return _zoneControl.PageUpButtonImagePressed; }
			set { _zoneControl.PageUpButtonImagePressed = value; }
		}

		/// <summary>
		/// Gets or sets image for up buttons - normal state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image UpButtonImageNormal
		{
			get { return _zoneControl.UpButtonImageNormal; }
			set { _zoneControl.UpButtonImageNormal = value; }
		}

		/// <summary>
		/// Gets or sets image for up buttons - hovered state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image UpButtonImageHovered
		{
			get { return _zoneControl.UpButtonImageHovered; }
			set { _zoneControl.UpButtonImageHovered = value; }
		}

		/// <summary>
		/// Gets or sets image for up buttons - pressed state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image UpButtonImagePressed
		{
			get { return _zoneControl.UpButtonImagePressed; }
			set { _zoneControl.UpButtonImagePressed = value; }
		}

		/// <summary>
		/// Gets or sets image indicating invalid state of the control (Zone property is null).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image InvalidStateImage
		{
			get { return _zoneControl.InvalidStateImage; }
			set { _zoneControl.InvalidStateImage = value; }
		}

		/// <summary>
		/// Gets or sets image indicating that zone was modified.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image ModifiedStateImage { get; set; }

		/// <summary>
		/// Gets or sets create new image.
		/// </summary>
		public Image CreateNewImage
		{
			get { return _zoneControl.CreateNewImage; }
			set { _zoneControl.CreateNewImage = value; }
		}

		/// <summary>
		/// Gets or sets remove image.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image RemoveImage
		{
			get { return _zoneControl.RemoveImage; }
			set { _zoneControl.RemoveImage = value; }
		}

		/// <summary>
		/// Gets or sets add new range image.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image AddNewRangeImage
		{
			get { return _zoneControl.AddNewRangeImage; }
			set { _zoneControl.AddNewRangeImage = value; }
		}

		/// <summary>
		/// Gets or sets range cell image.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image RangeCellImage
		{
			// Unlike the button images above, the cell images belong to the weekly grid, not the
			// editor.
			get { return _weeklyViewControl.RangeCellImage; }
			set { _weeklyViewControl.RangeCellImage = value; }
		}

		/// <summary>
		/// Gets or sets selected range cell image.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image SelectedRangeCellImage
		{
			get { return _weeklyViewControl.SelectedRangeCellImage; }
			set { _weeklyViewControl.SelectedRangeCellImage = value; }
		}

		/// <summary>
		/// Gets skin id.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SkinId
		{
			// Every instance reports the same static skin identifier.
			get { return SCHEDULING_RECORDING_DIALOG_SKIN; }
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Gets called when control by being initialized.
		/// </summary>
		protected override void OnCreateControl()
		{
			// The base call comes first so the handle and child controls exist before the theme is
			// applied.
			base.OnCreateControl();

			if(!this.DesignMode)
			{
				// Theming happens on first creation rather than in the constructor, and is skipped
				// in the designer so the service locator is only consulted at runtime.
				ServiceLocator.GetInstance<IThemeManager>().Apply(this);
                this.SetDoubleBuffer();
			}
		}
		#endregion

		#region Subscription to events

		/// <summary>
		/// Each of the nine editor events gets one handler; this list must match
		/// unsubscribeZoneControlEvents one for one, or Dispose will leave a handler attached.
		/// </summary>
		private void subscribeZoneControlEvents()
		{
			_zoneControl.TimeRangeSelected += zoneControl_IntervalHourSelected;
			_zoneControl.StartTimeSelected += _zoneControl_StartTimeSelected;
			_zoneControl.EndTimeSelected += _zoneControl_EndTimeSelected;
			_zoneControl.IntervalWeekDaySelected += zoneControl_IntervalWeekDaySelected;
			_zoneControl.TimeRangeUpdated += zoneControl_TimeRangeUpdated;
			_zoneControl.DayOfWeekAdded += zoneControl_DayOfWeekAdded;
			_zoneControl.IntervalAdded += zoneControl_IntervalAdded;
			_zoneControl.DayOfWeekRemoved += zoneControl_DayOfWeekRemoved;
			_zoneControl.IntervalRemoved += zoneControl_IntervalRemoved;
		}

		/// <summary>
		/// Only the editor's events are detached here; the grid's DailyRangeClicked, wired in
		/// InitializeComponent, is not part of this pair.
		/// </summary>
		private void unsubscribeZoneControlEvents()
		{
			_zoneControl.TimeRangeSelected -= zoneControl_IntervalHourSelected;
			_zoneControl.StartTimeSelected -= _zoneControl_StartTimeSelected;
			_zoneControl.EndTimeSelected -= _zoneControl_EndTimeSelected;
			_zoneControl.IntervalWeekDaySelected -= zoneControl_IntervalWeekDaySelected;
			_zoneControl.TimeRangeUpdated -= zoneControl_TimeRangeUpdated;
			_zoneControl.DayOfWeekAdded -= zoneControl_DayOfWeekAdded;
			_zoneControl.IntervalAdded -= zoneControl_IntervalAdded;
			_zoneControl.DayOfWeekRemoved -= zoneControl_DayOfWeekRemoved;
			_zoneControl.IntervalRemoved -= zoneControl_IntervalRemoved;
		}

		#endregion

		#region Private helper methods

		private void updateDisplayName()
		{
			string displayName = string.Empty;
			if(_zoneControl.Zone != null)
				displayName = _zoneControl.Zone.DisplayName;
		}
		#endregion
        /// <summary>
        /// The three selection handlers ignore their payload and copy the editor's
        /// SelectedInterval, so the grid always highlights whatever the editor reports as current.
        /// </summary>
        private void zoneControl_IntervalHourSelected(object sender, DataEventArgs<Pair<DateTime, DateTime>> e)
        {
			_weeklyViewControl.SelectedInterval = _zoneControl.SelectedInterval;
        }

		private void _zoneControl_StartTimeSelected(object sender, DataEventArgs<DateTime> e)
		{
			_weeklyViewControl.SelectedInterval = _zoneControl.SelectedInterval;
		}

		private void _zoneControl_EndTimeSelected(object sender, DataEventArgs<DateTime> e)
		{
			_weeklyViewControl.SelectedInterval = _zoneControl.SelectedInterval;
		}

		/// <summary>
		/// Clears the grid, adds each interval of the zone in order, then selects the first one on
		/// the editor; for a zone with intervals A and B the grid shows A then B and A becomes
		/// selected, while a null or empty zone leaves the grid empty and the selection untouched.
		/// </summary>
		private void reinitializeWeeklyView()
		{
			_weeklyViewControl.Clear();
			if(_zoneControl.Zone != null)
			{
				foreach(var item in _zoneControl.Zone.Intervals)
					_weeklyViewControl.AddInterval(item);

				if(_zoneControl.Zone.Intervals.Any())
					_zoneControl.SelectedInterval = _zoneControl.Zone.Intervals.First();
			}
		}

		/// <summary>
		/// The payload is a day and a flag; the grid selection is always cleared first, so at most
		/// one day stays highlighted. For example, Monday with false just clears, and with no
		/// selected interval nothing is highlighted.
		/// </summary>
		private void zoneControl_IntervalWeekDaySelected(object sender, DataEventArgs<Pair<DayOfWeek, bool>> e)
		{
			_weeklyViewControl.ClearSelection();
			
			var interval = _zoneControl.SelectedInterval;
			if(interval == null)
				return;

			if(e.Data.Second)
				_weeklyViewControl.SelectRangeItem(interval, e.Data.First);
		}

		/// <summary>
		/// Routes a grid click back to the editor, passing the clicked string and day unchanged.
		/// </summary>
		private void weeklyViewControl_DailyRangeClicked(object sender, DataEventArgs<Pair<string, DayOfWeek>> e)
		{
			_zoneControl.SelectDayOfWeek(e.Data.First, e.Data.Second);
		}


		/// <summary>
		/// Only the new interval is added to the grid, with no full rebuild.
		/// </summary>
		private void zoneControl_IntervalAdded(object sender, DataEventArgs<IScheduledRecordingInterval> e)
		{
			_weeklyViewControl.AddInterval(e.Data);
		}

		/// <summary>
		/// The event carries no data, so the editor's selected interval is taken to be the one that
		/// changed and is redrawn.
		/// </summary>
		void zoneControl_TimeRangeUpdated(object sender, EventArgs e)
		{
			_weeklyViewControl.UpdateInterval(_zoneControl.SelectedInterval);
		}

		/// <summary>
		/// Day additions and removals apply to the editor's selected interval, with the string and
		/// day taken from the payload.
		/// </summary>
		void zoneControl_DayOfWeekAdded(object sender, DataEventArgs<Pair<string, DayOfWeek>> e)
		{
			_weeklyViewControl.AddDayOfWeek(_zoneControl.SelectedInterval, e.Data.First, e.Data.Second);
		}

		void zoneControl_DayOfWeekRemoved(object sender, DataEventArgs<Pair<string, DayOfWeek>> e)
		{
			_weeklyViewControl.RemoveDayOfWeek(_zoneControl.SelectedInterval, e.Data.First, e.Data.Second);
		}

		/// <summary>
		/// After removing by Id the grid is fully rebuilt, which also moves the editor's selection
		/// to the first remaining interval, if any.
		/// </summary>
		void zoneControl_IntervalRemoved(object sender, DataEventArgs<IScheduledRecordingInterval> e)
		{
			_weeklyViewControl.RemoveInterval(e.Data.Id);
			reinitializeWeeklyView();
		}

		#region Component Designer generated code

		/// <summary>
		/// Never created by InitializeComponent, so it can stay null; Dispose checks for that.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The list-style editor that owns the zone and raises the change events this control
		/// forwards.
		/// </summary>
		private TimeRangeViewControl _zoneControl;
		/// <summary>
		/// The weekly grid that only mirrors the editor; its sole event back is DailyRangeClicked.
		/// </summary>
		private WeeklyTimeRangeViewControl _weeklyViewControl;
		private GroupBoxWithHeader _groupBox1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup runs only on explicit disposal: the editor handlers are detached
			// before the container is disposed.
			if(disposing)
			{
				unsubscribeZoneControlEvents();				
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The fill-docked editor is added to the inner panel before the bottom-docked grid, so the
		/// grid takes its 229-pixel strip and the editor fills the remaining height; layout stays
		/// suspended until all properties are set.
		/// </summary>
		private void InitializeComponent()
		{
			this._groupBox1 = new GroupBoxWithHeader();
			this._zoneControl = new TimeRangeViewControl();
			this._weeklyViewControl = new WeeklyTimeRangeViewControl();
			this._groupBox1.InnerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _groupBox1
			// 
			this._groupBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this._groupBox1.HeaderText = "[group]";
			this._groupBox1.HeaderTextFont = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			// 
			// _groupBox1.InnerPanel
			// 
			this._groupBox1.InnerPanel.Controls.Add(this._zoneControl);
			this._groupBox1.InnerPanel.Controls.Add(this._weeklyViewControl);
			this._groupBox1.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._groupBox1.InnerPanel.Location = new System.Drawing.Point(0, 0);
			this._groupBox1.InnerPanel.Name = "InnerPanel";
			this._groupBox1.InnerPanel.Size = new System.Drawing.Size(732, 508);
			this._groupBox1.InnerPanel.TabIndex = 0;
			this._groupBox1.KeepHeaderTextColor = true;
			this._groupBox1.Location = new System.Drawing.Point(10, 0);
			this._groupBox1.Margin = new System.Windows.Forms.Padding(0);
			this._groupBox1.Name = "_groupBox1";
			this._groupBox1.Size = new System.Drawing.Size(734, 528);
			this._groupBox1.TabIndex = 11;
			this._groupBox1.TabStop = false;
			// 
			// _zoneControl
			// 
			this._zoneControl.BackColor = System.Drawing.Color.Transparent;
			this._zoneControl.CreateNewImage = null;
			this._zoneControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._zoneControl.InvalidStateImage = null;
			this._zoneControl.Location = new System.Drawing.Point(0, 0);
			this._zoneControl.Margin = new System.Windows.Forms.Padding(0);
			this._zoneControl.Name = "_zoneControl";
			this._zoneControl.RemoveImage = null;
			this._zoneControl.Size = this._zoneControl.PreferredSize;
			this._zoneControl.TabIndex = 0;
			// 
			// _weeklyViewControl
			// 
			this._weeklyViewControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
			this._weeklyViewControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._weeklyViewControl.Location = new System.Drawing.Point(0, 279);
			this._weeklyViewControl.Margin = new System.Windows.Forms.Padding(0);
			this._weeklyViewControl.Name = "_weeklyViewControl";
			this._weeklyViewControl.RangeCellColorFrom = System.Drawing.Color.WhiteSmoke;
			this._weeklyViewControl.SelectedRangeCellColor = System.Drawing.Color.DarkGray;
			this._weeklyViewControl.Size = new System.Drawing.Size(732, 229);
			this._weeklyViewControl.TabIndex = 1;
			this._weeklyViewControl.DailyRangeClicked += new DRAREREX.Framework.Utility.DataEventHandler<Pair<string, DayOfWeek>>(this.weeklyViewControl_DailyRangeClicked);
			// 
			// TimeRangeEditor
			// 
			this.Controls.Add(this._groupBox1);
			this.MinimumSize = new System.Drawing.Size(744, 528);
			this.Name = "TimeRangeEditor";
			this.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.Size = new System.Drawing.Size(744, 528);
			this._groupBox1.InnerPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
    }
}
