/*
 * Hosts a property grid for an object descriptor inside a headed group box, with an optional
 * validation summary panel placed under it. The constructor builds the grid container before the
 * designer code runs, because InitializeComponent configures that container and adds it to the
 * table panel without creating it. RealignControls recomputes layout whenever either style is
 * assigned, the control is resized or it becomes visible. It does nothing until both BaseStyle and
 * Style are set. Descriptors arrive through UpdateGrid. Subclasses can react to grid selection
 * through the overridable handler and extend layout by overriding RealignControls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls;
using IGridControl = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.IGridControl;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.Controls
{
    public partial class GridControl : BaseConfigurationControl, IGridControl
    {
        private IConfigurationDialogStyle _baseStyle;
        private IDetectorsConfigurationDialogStyle _style;

        public CheckBox StreamSettingsCheckBox { get; private set; }

        public GridControl()
        {
            // Must run before InitializeComponent, which sets properties on this container and
            // adds it to the table panel; without it the designer code would dereference null.
            _propertyGridContainer = PropertyGridContainer.Create();
            InitializeComponent();
            if (!this.IsDesignMode())
            {
                // Skipped at design time; a later Style assignment replaces this font with the
                // style's header font.
                PropertiesGroupBox.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25f, FontStyle.Bold, GraphicsUnit.Point, 1);
            }
            // The designer never adds the table panel to this control's Controls; it appears only
            // as the group box's content through this call.
            PropertiesGroupBox.SetControlToContainer(_propertiesPanel);

            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            DoubleBuffered = true;

            // The base handler is empty, so subclasses get selection changes by overriding it
            // rather than subscribing again.
            _propertyGridContainer.Grid.SelectedGridItemChanged += PropertiesGrid_SelectedGridItemChanged;
        }

        /// <summary>
        /// Style of elements. That style should be automatically assigned by higher level control.
        /// </summary>
        public IConfigurationDialogStyle BaseStyle
        {
            get { return _baseStyle; }
            set
            {
                _baseStyle = value;
                // Layout waits until Style is also set, so the two styles can be assigned in
                // either order.
                RealignControls();
            }
        }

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

        public override void SetHeaderText(IDisplayableObject displayableObject)
        {
            // For example, a FullDisplayName of "Camera 1" while loading gives "Camera 1" followed
            // by the lower-cased loading resource in parentheses. A null object clears the header.
            PropertiesGroupBox.HeaderText = displayableObject != null
                ? displayableObject.FullDisplayName + (displayableObject.IsLoading
                    ? " (" + StringResources.Global_Loading.ToLowerInvariant() + ")"
                    : "")
                : string.Empty;
        }

        public void UpdateGrid(IBaseObjectDescriptor descriptor, bool resetExpandedState = false)
        {
            try
            {
                // Single-category descriptors are shown unsorted without category headers; any
                // other descriptor, including null, is grouped by category.
                _propertyGridContainer.Grid.SetPropertySort(descriptor != null && descriptor.IsSingleCategory() ? PropertySort.NoSort : PropertySort.Categorized);
                // Reassigns only when the reference differs, so updating with the same descriptor
                // does not rebind the grid.
                if (_propertyGridContainer.SelectedObject != descriptor)
                {
                    _propertyGridContainer.SelectedObject = descriptor;
                }
                // Runs on every call, so the values of an unchanged descriptor are still redrawn.
                // Expanded categories are kept unless resetExpandedState is true.
                _propertyGridContainer.RefreshGrid(resetExpandedState);
            }
            catch (Exception exception)
            {
                // Failures are logged and swallowed, so the grid can keep its previous or partly
                // updated content.
                Log.Error(exception, "UpdateGrid");
            }
        }

        public IDetectorsConfigurationDialogStyle Style
        {
            get { return _style; }
            set
            {
                _style = value;
                // The value must not be null, because its header font is read immediately.
                PropertiesGroupBox.HeaderTextFont = _style.HeaderTextFont.GetFont();
                RealignControls();
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            // Keeps the current expanded categories, unlike UpdateGrid called with
            // resetExpandedState set.
            _propertyGridContainer.RefreshGrid(false);
        }

        /// <summary>
        /// Adjusts controls position and size according
        /// to style and dialog size.
        /// </summary>
        protected virtual void RealignControls()
        {
            // Also covers calls from resize and visibility events that arrive before both styles
            // are assigned.
            if (BaseStyle == null || Style == null)
            {
                return;
            }

            // properties panel
            PlaceControlOnTheMainPanel(PropertiesGroupBox, null, null);
            // The placement above puts the group box at half the left padding and top 0. Its width
            // is kept, and its height leaves room for the status panel.
            PropertiesGroupBox.Location = new Point(PropertiesGroupBox.Location.X, 0);
            PropertiesGroupBox.Size = new Size(PropertiesGroupBox.Width, PropertiesGroupBoxHeight);



            // A hidden or absent status panel needs no placement, and in that case the group box
            // already spans the full client height.
            if (_configurationStatusPanel?.Visible != true)
            {
                return;
            }

            _configurationStatusPanel.MaximumSize = new Size(PropertiesGroupBox.Width, ClientSize.Height);
            // Placed one top padding below the group box, at the group box's width and the panel's
            // preferred height, and capped by the maximum size set above.
            placeControlOnTheMainPanel(_configurationStatusPanel, new Size(PropertiesGroupBox.Width, _configurationStatusPanel.GetPreferredSize(Size.Empty).Height), PropertiesGroupBox.Padding, null, PropertiesGroupBox);
        }

        /// <summary>
        /// Grid control should not cover status panel that is situated at the bottom.
        /// </summary>
        protected int PropertiesGroupBoxHeight
        {
            get
            {
                if (!_configurationStatusPanel.Visible)
                {
                    return ClientSize.Height;
                }

                // Example: a client height of 829, a status panel height of 40 and a top padding
                // of 10 give 779. This reads BaseStyle, so it relies on the caller having checked
                // it, as RealignControls does.
                return ClientSize.Height - _configurationStatusPanel.Height - BaseStyle.DefaultPaddingForDialogControls.Top;
            }
        }

        /// <summary>
        /// Raises VisibleChanged event.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Layout is recomputed only when the control becomes visible, not when it is hidden.
            if (Visible)
            {
                RealignControls();
            }
        }

        /// <summary>
        /// Raises the SizeChanged event.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Every resize recomputes layout, including the resize raised while the designer code
            // sets the initial size.
            RealignControls();
        }

        #region Non-public methods

        /// <summary>
        /// Places control having auto-calculated size according to the specified control margin and padding.
        /// </summary>
        /// <param name="control">A control to be placed.</param>
        /// <param name="leftControl">A control to the left of which the given one should be placed.</param>
        /// <param name="topControl">A control under which the given one should be placed.</param>
        protected void PlaceControlOnTheMainPanel(Control control, Control leftControl, Control topControl)
        {
            // Keeps the control's current size and padding; only the position is computed.
            placeControlOnTheMainPanel(control, control.Size, control.Padding, leftControl, topControl);
        }

        private void placeControlOnTheMainPanel(Control control, Size controlSize, Padding controlPadding, Control leftControl, Control topControl)
        {
            if (BaseStyle == null)
            {
                return;
            }

            int controlPositionX;
            if (leftControl != null)
            {
                // A hidden left neighbour gives up its slot, so the control takes that neighbour's
                // left edge. Example: a visible neighbour with Right 500 and a left padding of 10
                // gives x 510.
                controlPositionX = leftControl.Visible ? leftControl.Right + BaseStyle.DefaultPaddingForDialogControls.Left : leftControl.Left;
            }
            else
            {
                // With no left neighbour, the control is inset by half the default left padding.
                controlPositionX = BaseStyle.DefaultPaddingForDialogControls.Left / 2;
            }

            int controlPositionY;
            if (topControl != null)
            {
                // The same rule applies vertically: the control goes below a visible top neighbour
                // plus the top padding, or at a hidden neighbour's top.
                controlPositionY = topControl.Visible ? topControl.Bottom + BaseStyle.DefaultPaddingForDialogControls.Top : topControl.Top;
            }
            else
            {
                controlPositionY = 0;
            }

            control.Padding = controlPadding;
            control.Bounds = new Rectangle(new Point(controlPositionX, controlPositionY), controlSize);
        }

        #endregion Non-public methods

        /// <summary>
        /// Empty hook; subclasses override it to react when the user selects another grid item.
        /// </summary>
        protected virtual void PropertiesGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
        }
    }
}
