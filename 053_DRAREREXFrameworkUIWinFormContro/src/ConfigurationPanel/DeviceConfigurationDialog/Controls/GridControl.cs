/*
 * Hosts a property grid inside a headed group box, with a hidden stream-settings check box above
 * the grid and an optional validation status panel below the group box. The constructor creates
 * the grid container before InitializeComponent, which docks it into the table panel. All layout
 * goes through RealignControls. It runs when BaseStyle or Style is set, when the control is
 * resized or shown, and when a notification changes, but it does nothing until both styles are
 * set. Subclasses extend RealignControls, PropertiesGroupBoxHeight and the Style setter to place
 * their own controls, using PlaceControlOnTheMainPanel to put a control to the right of or below
 * another.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.Utility;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    
    public class GridControl : BaseConfigurationControl, IGridControl
    {
        #region Fields

        private IConfigurationDialogStyle _baseStyle;
        private IDeviceConfigurationDialogStyle _style;
        private IContainer components;
        protected GroupBoxWithHeader PropertiesGroupBox;
        private PropertyGridContainer _propertyGridContainer;
        private TableLayoutPanel _propertiesPanel;
        private ValidationSummaryPanel _configurationStatusPanel;

        #endregion

        public GridControl()
        {
            // This must run before InitializeComponent, which reads _propertyGridContainer.Grid
            // and adds the container to _propertiesPanel; in the other order those lines would hit
            // a null reference.
            _propertyGridContainer = PropertyGridContainer.Create();
            InitializeComponent();
            if (!this.IsDesignMode())
            {
                // The header font is replaced only at run time; in the designer the group box
                // keeps its default font.
                PropertiesGroupBox.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25f, FontStyle.Bold, GraphicsUnit.Point, 1);
            }
            // Puts the table panel, with the check box row above the grid row, inside the group
            // box.
            PropertiesGroupBox.SetControlToContainer(_propertiesPanel);
            // These three styles, together with DoubleBuffered, make the control paint everything
            // itself through an off-screen buffer.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            DoubleBuffered = true;
        }




        /// <summary>
        /// Created in InitializeComponent and owned by components, so it is disposed with the
        /// control. Subclasses use it for their own buttons.
        /// </summary>
        protected ToolTip ToolTip { get; private set; }
        #region Properties

        /// <summary>
        /// Sits in the auto-sized first row of the properties table and starts hidden.
        /// </summary>
        public System.Windows.Forms.CheckBox StreamSettingsCheckBox { get; private set; }

        public ConfigurationPropertyGrid Grid
        {
            get { return _propertyGridContainer.Grid; }
        }

        /// <summary>
        /// Supplies DefaultPaddingForDialogControls for every placement. Setting it triggers a
        /// realign, which stays a no-op until Style is also set.
        /// </summary>
        public IConfigurationDialogStyle BaseStyle
        {
            get { return _baseStyle; }
            set
            {
                _baseStyle = value;
                RealignControls();
            }
        }

        /// <summary>
        /// Enabling or disabling works on the whole group box, so the check box and the grid change
        /// together.
        /// </summary>
        public bool GridEnabled
        {
            get { return PropertiesGroupBox.Enabled; }
            set { PropertiesGroupBox.Enabled = value; }
        }

        public bool GridVisible
        {
            get { return PropertiesGroupBox.Visible; }
            set { PropertiesGroupBox.Visible = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The header becomes the object's full display name, followed by the lower-cased localized
        /// loading word in parentheses while IsLoading is true. A null object clears the header.
        /// </summary>
        public override void SetHeaderText(IDisplayableObject displayableObject)
        {
            PropertiesGroupBox.HeaderText = displayableObject != null
                                                ? displayableObject.FullDisplayName +
                                                  (displayableObject.IsLoading
                                                       ? " (" +
                                                         StringResources.Global_Loading.ToLowerInvariant() +
                                                         ")"
                                                       : "")
                                                : string.Empty;
        }

        /// <summary>
        /// Categorized sort is used unless the descriptor reports a single category, in which case
        /// sorting is turned off; a null descriptor gets Categorized. The selected object is
        /// reassigned only when it is a different reference, and the grid is refreshed either way.
        /// Any exception is logged and swallowed, so callers never see a failure.
        /// </summary>
        public void UpdateGrid(IBaseObjectDescriptor descriptor, bool resetExpandedState = false)
        {
            try
            {
                _propertyGridContainer.Grid.SetPropertySort(descriptor != null && descriptor.IsSingleCategory() ? PropertySort.NoSort : PropertySort.Categorized);
                if (_propertyGridContainer.SelectedObject != descriptor)
                {
                    _propertyGridContainer.SelectedObject = descriptor;
                }
                _propertyGridContainer.RefreshGrid(resetExpandedState);
            }
            catch (Exception ex) {
                Log.Error(ex, "UpdateGrid");
            }
        }

        /// <summary>
        /// Virtual so that subclasses can size their own controls before this setter realigns. The
        /// value must not be null, because its header font is read.
        /// </summary>
        public virtual IDeviceConfigurationDialogStyle Style
        {
            get { return _style; }
            set
            {
                _style = value;
                PropertiesGroupBox.HeaderTextFont = _style.HeaderTextFont.GetFont();
                RealignControls();
            }
        }

        /// <summary>
        /// Shows the notice (title and text) in the status panel under the properties, as an error when its color is
        /// red, else as information; an empty text hides it.
        /// </summary>
        public void SetNotification(string title, string text, Color color)
        {
            // An empty text passes a null list. Otherwise there is one message shaped as "title:
            // text", so the title "Error" with the text "x" shows "Error: x".
            _configurationStatusPanel.SetMessages(string.IsNullOrEmpty(text)
                ? null
                : new System.Collections.Generic.List<ValidationSummaryMessage>
                  {
                      new ValidationSummaryMessage
                      {
                          Message = title + ": " + text,
                          MessageType = color == Color.Red ? ValidationSummaryPanelMessageType.Error : ValidationSummaryPanelMessageType.Info
                      }
                  });
            // Realigns so the group box shrinks or grows around the status panel's new height.
            RealignControls();
        }

        /// <summary>
        /// Repaints the control itself, then reloads the grid contents, optionally collapsing the
        /// expanded categories.
        /// </summary>
        public void RefreshView(bool resetExpandedState = false)
        {
            base.Refresh();
            _propertyGridContainer.RefreshGrid(resetExpandedState);
        }

        /// <summary>
        /// Stacks the group box at the top. Its height is the full client height, or less when the
        /// status panel is visible, in which case the panel goes directly below the group box at
        /// the same width.
        /// </summary>
        protected virtual void RealignControls()
        {
            if (BaseStyle == null || Style == null)
                return;
            PlaceControlOnTheMainPanel(PropertiesGroupBox, null, null);
            PropertiesGroupBox.Location = new Point(PropertiesGroupBox.Location.X, 0);
            // The width is kept; only the height follows the client area.
            PropertiesGroupBox.Size = new Size(PropertiesGroupBox.Width, PropertiesGroupBoxHeight);
            // Nothing more to place while the status panel is hidden or has not been created yet.
            if (_configurationStatusPanel?.Visible != true)
                return;
            // Caps the auto-sized panel at the group box width and at the client height before its
            // preferred size is read.
            _configurationStatusPanel.MaximumSize = new Size(PropertiesGroupBox.Width, ClientSize.Height);
            // Placed below the group box at the group box width, with the panel's preferred height
            // and the group box padding.
            PlaceControlOnTheMainPanel(_configurationStatusPanel, 
                new Size(PropertiesGroupBox.Width, _configurationStatusPanel.GetPreferredSize(Size.Empty).Height), 
                PropertiesGroupBox.Padding, null, PropertiesGroupBox);
        }

        /// <summary>
        /// Example: client height 600, status panel 40 high and top padding 8 give the group box
        /// 600 − 40 − 8 = 552. This reads BaseStyle, so it is valid only once BaseStyle is set,
        /// which RealignControls checks before using it.
        /// </summary>
        protected virtual int PropertiesGroupBoxHeight =>
            _configurationStatusPanel.Visible
                ? ClientSize.Height - _configurationStatusPanel.Height - BaseStyle.DefaultPaddingForDialogControls.Top
                : ClientSize.Height;

        /// <summary>
        /// Realigns each time the control becomes visible, but not when it is hidden.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                RealignControls();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            RealignControls();
        }

        /// <summary>
        /// Keeps the control's own size and padding.
        /// </summary>
        protected void PlaceControlOnTheMainPanel(Control control, Control leftControl, Control topControl)
        {
            PlaceControlOnTheMainPanel(control, control.Size, control.Padding, leftControl, topControl);
        }

        /// <summary>
        /// X is the right edge of a visible left neighbor plus the left padding, the neighbor's
        /// left edge if it is hidden, or half the left padding when there is no neighbor. Y works
        /// the same way with the top neighbor and the top padding, and is 0 when there is none.
        /// Example: with left padding 10, a visible neighbor whose Right is 500 gives x 510, and no
        /// neighbor gives x 5. The method does nothing before BaseStyle is set.
        /// </summary>
        protected void PlaceControlOnTheMainPanel(Control control, Size controlSize, Padding controlPadding, Control leftControl, Control topControl)
        {
            if (BaseStyle == null)
                return;
            var x = leftControl != null
                ? leftControl.Visible
                    ? leftControl.Right + BaseStyle.DefaultPaddingForDialogControls.Left
                    : leftControl.Left
                : BaseStyle.DefaultPaddingForDialogControls.Left / 2;
            var y = topControl != null
                ? topControl.Visible
                    ? topControl.Bottom + BaseStyle.DefaultPaddingForDialogControls.Top
                    : topControl.Top
                : 0;
            control.Padding = controlPadding;
            control.Bounds = new Rectangle(new Point(x, y), controlSize);
        }

        #endregion

        /// <summary>
        /// components owns the tooltip; the child controls are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The properties table has an auto-size row for the check box and a 100% row for the grid,
        /// whose toolbar is hidden. The status panel starts hidden and auto-sized. Both the status
        /// panel and the group box are added directly to this control, not to the table.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTip = new ToolTip(this.components);

            this.PropertiesGroupBox = new GroupBoxWithHeader();
            this.StreamSettingsCheckBox = new CustomCheckBox();
            this._configurationStatusPanel = new ValidationSummaryPanel();
            this._propertiesPanel = new System.Windows.Forms.TableLayoutPanel();
            this._propertiesPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // StreamSettingsCheckBox
            // 
            this.StreamSettingsCheckBox.Name = "StreamSettingsCheckBox";
            this.StreamSettingsCheckBox.Text = StringResources.DeviceConfiguration_StreamSettings;
            this.StreamSettingsCheckBox.Location = new System.Drawing.Point(0, 0);
            this.StreamSettingsCheckBox.Dock = DockStyle.Bottom;
            this.StreamSettingsCheckBox.Visible = false;
            // 
            // PropertiesGroupBox
            // 
            this.PropertiesGroupBox.HeaderText = "";
            this.PropertiesGroupBox.Location = new System.Drawing.Point(3, 25);
            this.PropertiesGroupBox.Margin = new System.Windows.Forms.Padding(0);
            this.PropertiesGroupBox.Name = "PropertiesGroupBox";
            this.PropertiesGroupBox.Size = new System.Drawing.Size(489, 600);
            this.PropertiesGroupBox.TabIndex = 0;

            // 
            // _propertyGridContainer
            // 
            this._propertyGridContainer.Visible = true;
            this._propertyGridContainer.Grid.ToolbarVisible = false;
            this._propertyGridContainer.Dock = DockStyle.Fill;
            this._propertyGridContainer.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _propertiesPanel
            // 
            this._propertiesPanel.BorderStyle = BorderStyle.None;
            this._propertiesPanel.Controls.Add(this.StreamSettingsCheckBox, 0, 0);
            this._propertiesPanel.Controls.Add(this._propertyGridContainer, 0, 1);
            this._propertiesPanel.Dock = DockStyle.Fill;
            this._propertiesPanel.Margin = new System.Windows.Forms.Padding(0);
            this._propertiesPanel.Padding = new System.Windows.Forms.Padding(0);
            this._propertiesPanel.Name = "_propertiesPanel";
            this._propertiesPanel.TabIndex = 1;
            this._propertiesPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
            this._propertiesPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._propertiesPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            // 
            // _configurationStatusPanel
            // 
            this._configurationStatusPanel.Size = Size.Empty;
            this._configurationStatusPanel.Margin = System.Windows.Forms.Padding.Empty;
            this._configurationStatusPanel.AutoSize = true;
            this._configurationStatusPanel.Padding = System.Windows.Forms.Padding.Empty;
            this._configurationStatusPanel.Visible = false;
            this._configurationStatusPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // GridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PropertiesGroupBox);
            this.Controls.Add(this._configurationStatusPanel);
            this.Name = "GridControl";
            this.Size = new System.Drawing.Size(1059, 829);
            this.Padding = new System.Windows.Forms.Padding(0);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.ResumeLayout(false);
            this._propertiesPanel.ResumeLayout(false);
        }
    }
}
