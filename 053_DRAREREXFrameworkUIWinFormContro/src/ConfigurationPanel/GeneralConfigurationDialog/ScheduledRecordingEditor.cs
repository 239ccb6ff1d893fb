/*
 * Hosts a zone list docked on the left and a time-range editor filling the rest, and links the
 * two: selecting a zone in the list hands it to the editor. Once the control is created, the list
 * takes its images from the editor. Zone data arrive through Bind, and NewTimeZoneRequested and
 * CurrentUser forward straight to the list control.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public sealed class ScheduledRecordingEditor : BaseGeneralSettingsEditor, IScheduledRecordingView
    {
        private IContainer components;
        private TimeRangeEditor _timeRangeEditor;
        private ScheduledRecordingZoneListControl _zoneListControl;

        /// <summary>
        /// Subscriptions are attached directly to the list control's event rather than stored on
        /// this editor.
        /// </summary>
        public event EventHandler<NewTimeZoneEventArgs> NewTimeZoneRequested
        {
            add => _zoneListControl.NewTimeZoneRequested += value;
            remove => _zoneListControl.NewTimeZoneRequested -= value;
        }

        [System.ComponentModel.Browsable(false)]
        [DefaultValue(null)]
        public BusinessLayer.Contracts.Security.IUser CurrentUser
        {
            get => _zoneListControl.CurrentUser;
            set => _zoneListControl.CurrentUser = value;
        }

        public ScheduledRecordingEditor()
        {
            InitializeComponent();
            WinFormControlAppearanceSetter.SetAppearance(this);
        }

        /// <summary>
        /// The list's images are set to null in InitializeComponent and copied from the editor
        /// here, after creation, so both controls show the same images.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            _zoneListControl.RemoveImage = _timeRangeEditor.RemoveImage;
            _zoneListControl.InvalidStateImage = _timeRangeEditor.InvalidStateImage;
            _zoneListControl.ModifiedStateImage = _timeRangeEditor.ModifiedStateImage;
            _zoneListControl.CreateNewImage = _timeRangeEditor.CreateNewImage;
            _zoneListControl.AddNewZoneImage = _timeRangeEditor.AddNewRangeImage;
        }

        /// <summary>
        /// The zone change-set stream goes straight to the list control, which is the only consumer
        /// here.
        /// </summary>
        public void Bind(IObservable<DynamicData.ISortedChangeSet<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording.IScheduledRecordingZone, string>> source) => _zoneListControl.Bind(source);

        protected override void SetBindings()
        {
        }

        protected override void ClearBindings()
        {
        }

        /// <summary>
        /// Keeps the time-range editor showing whichever zone is currently selected in the list.
        /// </summary>
        private void zoneListControl_SelectedItemChanged(object sender, EventArgs e)
        {
            _timeRangeEditor.Zone = _zoneListControl.SelectedItem;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Width is fixed at 900 pixels because minimum and maximum width are both 900, and height
        /// is at least 551. The list is docked 155 pixels wide on the left, and the time-range
        /// editor, which starts disabled, fills the remainder.
        /// </summary>
        private void InitializeComponent()
        {
            _timeRangeEditor = new TimeRangeEditor();
            _zoneListControl = new ScheduledRecordingZoneListControl();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // _timeRangeEditor
            // 
            _timeRangeEditor.CreateNewImage = null;
            _timeRangeEditor.Dock = DockStyle.Fill;
            _timeRangeEditor.Enabled = false;
            _timeRangeEditor.Location = new System.Drawing.Point(155, 0);
            _timeRangeEditor.MinimumSize = new System.Drawing.Size(744, 528);
            _timeRangeEditor.Name = "_timeRangeEditor";
            _timeRangeEditor.Padding = new Padding(10, 0, 0, 0);
            _timeRangeEditor.Size = new System.Drawing.Size(745, 551);
            _timeRangeEditor.TabIndex = 1;
            // 
            // _zoneListControl
            // 
            _zoneListControl.AddNewZoneImage = null;
            _zoneListControl.CreateNewImage = null;
            _zoneListControl.Dock = DockStyle.Left;
            _zoneListControl.InvalidStateImage = null;
            _zoneListControl.Location = new System.Drawing.Point(0, 0);
            _zoneListControl.Margin = new Padding(4);
            _zoneListControl.ModifiedStateImage = null;
            _zoneListControl.Name = "_zoneListControl";
            _zoneListControl.RemoveImage = null;
            _zoneListControl.Size = new System.Drawing.Size(155, 551);
            _zoneListControl.TabIndex = 0;
            _zoneListControl.SelectedItemChanged += new EventHandler(zoneListControl_SelectedItemChanged);
            // 
            // ScheduledRecordingEditor
            // 
            Controls.Add(_timeRangeEditor);
            Controls.Add(_zoneListControl);
            MaximumSize = new System.Drawing.Size(900, 0);
            MinimumSize = new System.Drawing.Size(900, 551);
            Name = "ScheduledRecordingEditor";
            Size = new System.Drawing.Size(900, 551);
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }
    }
}
