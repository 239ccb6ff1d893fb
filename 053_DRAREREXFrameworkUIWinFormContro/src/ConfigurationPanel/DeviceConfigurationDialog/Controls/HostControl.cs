/*
 * Turns the grid layout into a host page. The properties group box sits at the top left, a video
 * source table sits below it, and a server logging control sits to its right. The logging
 * control's events are exposed as this control's events through add/remove accessors, and the log
 * level and enabled state are pushed into it. SetHeaderText decides from the displayable object
 * whether the host is ready, and shows or hides the group box and the table together.
 * RealignControls sizes all three from the parent's client area, so that part applies only once
 * the control has a parent.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    public class HostControl : GridControl, IHostControl
    {
        private IContainer components;

        private HostVideoSourceTable _videoSourceTable;
        private ServerLoggingManagementControl _serverLoggingManagementControl;
        public HostControl()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            DoubleBuffered = true;
        }


        #region Methods - Events

        /// <summary>
        /// Handlers are stored on the logging control rather than here, which works because the
        /// constructor creates that control in InitializeComponent.
        /// </summary>
        public event EventHandler DropServerLogsClicked
        {
            add { _serverLoggingManagementControl.DropLogsClicked += value; }
            remove { _serverLoggingManagementControl.DropLogsClicked -= value; }
        }

        public event EventHandler LogLevelServerSelectedItemChanged
        {
            add { _serverLoggingManagementControl.SelectedLogLevelChanged += value; }
            remove { _serverLoggingManagementControl.SelectedLogLevelChanged -= value; }
        }

        public void UpdateServerLogLevel(LogLevel logLevel)
        {
            _serverLoggingManagementControl.UpdateLogLevel(logLevel);
        }

        public void UpdateServerComponentState(bool enabled)
        {
            _serverLoggingManagementControl.UpdateControlsState(enabled);
        }

        #endregion

        public IHostVideoSourceTable CamerasPropertiesTable
        {
            get { return _videoSourceTable; }
        }

        /// <summary>
        /// A null object leaves everything unchanged. The base header text is computed and then
        /// replaced by a fixed localized text. The host counts as waiting unless its type is Host
        /// and it is started. While waiting, the table and the group box are hidden and the group
        /// box is disabled. The table receives the server name in either case.
        /// </summary>
        public override void SetHeaderText(IDisplayableObject displayableObject)
        {
            if (displayableObject == null) return;

            base.SetHeaderText(displayableObject);
            PropertiesGroupBox.HeaderText = StringResources.ObvetixCloudConfiguration_ServerParamsDescription;

            var isWaitingForData = displayableObject.Type != DisplayableObjectType.Host
                || (!displayableObject.IsStarted);

            _videoSourceTable.Visible = !isWaitingForData;
            _videoSourceTable.SetServerName(displayableObject.DisplayName);

            PropertiesGroupBox.Enabled = !isWaitingForData;
            PropertiesGroupBox.Visible = !isWaitingForData;
        }

        public void SetWaitingForDataState()
        {
            _videoSourceTable.SetWaitingForDataState();
        }

        public void SetTablesVisibility(bool visibility)
        {
            _videoSourceTable.Visible = visibility;
        }

        public void SetVideoSourceData(BindingList<IHostVideoSourceDescriptor> data)
        {
            _videoSourceTable.SetData(data);
        }

        /// <summary>
        /// Runs after the base layout and overrides its group box size. The group box and the table
        /// each get half the parent width and half the parent height less the parent's vertical
        /// padding; for example, a 1400×700 parent with padding 10 on every side gives 700×330
        /// each. The table goes below the group box. The logging control goes to the right of the
        /// group box, 30 narrower than half the width, with height 0, from which its GrowOnly
        /// auto-size grows it.
        /// </summary>
        protected override void RealignControls()
        {
            base.RealignControls();
            if (_videoSourceTable != null && Parent != null)
            {
                PropertiesGroupBox.Size = new System.Drawing.Size(Parent.ClientSize.Width / 2, Parent.ClientSize.Height / 2 - Parent.Padding.Vertical);
                PlaceControlOnTheMainPanel(PropertiesGroupBox, null, null);

                _videoSourceTable.Size = new System.Drawing.Size(Parent.ClientSize.Width / 2, Parent.ClientSize.Height / 2 - Parent.Padding.Vertical);
                PlaceControlOnTheMainPanel(_videoSourceTable, null, PropertiesGroupBox);

                _serverLoggingManagementControl.Size = new System.Drawing.Size((Parent.ClientSize.Width / 2) - 30, 0);
                PlaceControlOnTheMainPanel(_serverLoggingManagementControl, PropertiesGroupBox, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex(…, 0) moves a control to the front, so the group box ends up
        /// frontmost with the table directly behind it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._serverLoggingManagementControl = new ServerLoggingManagementControl();
            this._videoSourceTable = new HostVideoSourceTable();
            this.SuspendLayout();
            // 
            // PropertiesGroupBox
            // 
            this.PropertiesGroupBox.ForeColor = System.Drawing.Color.White;
            this.PropertiesGroupBox.Location = new System.Drawing.Point(636, 16);
            this.PropertiesGroupBox.Size = new System.Drawing.Size(260, 425);
            // 
            // _camerasPropertiesTable
            // 
            this._videoSourceTable.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this._videoSourceTable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._videoSourceTable.ForeColor = System.Drawing.Color.White;
            this._videoSourceTable.Location = new System.Drawing.Point(18, 184);
            this._videoSourceTable.Name = "_camerasPropertiesTable";
            this._videoSourceTable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._videoSourceTable.Size = new System.Drawing.Size(1066, 439);
            this._videoSourceTable.TabIndex = 2;

            this._serverLoggingManagementControl.AutoSize = true;
            this._serverLoggingManagementControl.AutoSizeMode = AutoSizeMode.GrowOnly;
            this._serverLoggingManagementControl.TabIndex = 3;
            this._serverLoggingManagementControl.Name = nameof(_serverLoggingManagementControl);
            Controls.Add(_serverLoggingManagementControl);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_videoSourceTable);
            this.Name = "HostControl";
            this.Size = new System.Drawing.Size(1400, 629);
            this.Controls.SetChildIndex(this._videoSourceTable, 0);
            this.Controls.SetChildIndex(this.PropertiesGroupBox, 0);
            this.ResumeLayout(false);

        }
    }
}
