/*
 * A small pop-up widget for privacy-mask settings, holding a caption label, one check box and an
 * OK button on dialog layers. Show takes a numeric type and ticks the box when it is positive,
 * then attaches the widget to a root pane, lays it out, sizes it and places it. Clicking OK runs
 * Hide, which stores the box state in MaskType and detaches the widget. Handlers added to Apply
 * are attached straight to the OK button's Click.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts;


namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    using CheckBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.CheckBox;
    using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
    public class PrivacyMaskSettingsDialog : Widget.Widget
    {
        private const int DEFAULT_WIDTH = 100;
        private const int HORIZONTAL_MARGIN = 5;
        private const int VERTICAL_MARGIN = 4;

        /// <summary>
        /// Subscribers go onto the button's Click, next to the Hide handler added in initControls.
        /// </summary>
        public event EventHandler Apply
        {
            add { _apply.Click += value; }
            remove { _apply.Click -= value; }
        }

        /// <summary>
        /// Hide sets this to 1 when the box is ticked and 0 otherwise; Show reads its type argument
        /// and never writes this property.
        /// </summary>
        public int MaskType { get; set; }

        private readonly Label _label = new Label();
        private readonly CheckBox _maskOrFill = new CheckBox("Button.CheckBox");
        private readonly Button _apply = new Button("Button.Color.grayBTN");
        private CancellationTokenSource _checkReplicaCancellationTokenSource;
        private readonly SpringLayout _springLayout;

        public IArchivePositionSelectorDialog TimeBeginPicker;
        public IArchivePositionSelectorDialog TimeEndPicker;

        public PrivacyMaskSettingsDialog(DRAREREX.Framework.UI.Contracts.Factories.IUIControlsFactory factory, DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControlRenderer renderer)
            : base(string.Empty, renderer, ((IGraphicControlsFactory)factory).LayerFactory)
        {
            initControls(factory);
            _springLayout = new SpringLayout();
            Layout = _springLayout;
            Padding = new Padding(HORIZONTAL_MARGIN, VERTICAL_MARGIN, HORIZONTAL_MARGIN, VERTICAL_MARGIN);
            MinimumSize = new Size(DEFAULT_WIDTH, 0);
        }

        public void Hide()
        {
            MaskType = _maskOrFill.IsChecked ? 1 : 0;
            if (_checkReplicaCancellationTokenSource != null)
            {
                _checkReplicaCancellationTokenSource.Cancel();
                _checkReplicaCancellationTokenSource.Dispose();
                _checkReplicaCancellationTokenSource = null;
            }

            IsVisible = false;
            // Relies on Show having added the widget to a root pane, since Parent is used here.
            Parent.Controls.Remove(this);
        }

        public void Show(DRAREREX.Framework.UI.Contracts.GraphicControls.IBaseRootPane rootPane, ContentAlignment alignment, Point location, int type)
        {
            _maskOrFill.IsChecked = type > 0;
            rootPane.Controls.Add(this);
            rootPane.Controls.BringToFront(this);
            RequestFocus();
            // Constraints are rebuilt before the size is measured, and Size is set before
            // UpdateLocation, which reads Size.Width and Size.Height.
            initConstraint();
            Size = getPreferredSize();
            UpdateLocation(rootPane, alignment, location);
            IsVisible = true;
        }

        public void UpdateLocation(DRAREREX.Framework.UI.Contracts.GraphicControls.IBaseRootPane rootPane, ContentAlignment alignment, Point location)
        {
            // Any alignment other than TopLeft treats the point as the right edge; for example X
            // 300 with width 120 gives X 180.
            var newLocation = new Point(alignment == ContentAlignment.TopLeft ? location.X : location.X - Size.Width, location.Y);
            // Only the left and bottom edges are clamped; overflow past the right or top of the
            // pane is left as is.
            if (newLocation.X < rootPane.Bounds.X)
            {
                newLocation.X = rootPane.Bounds.X;
            }

            // For example, a pane bottom of 600 and height 40 turn Y 580 into 560.
            if (newLocation.Y > rootPane.Bounds.Bottom - Size.Height)
            {
                newLocation.Y = rootPane.Bounds.Bottom - Size.Height;
            }

            if (Location != newLocation)
            {
                Location = newLocation;
            }
        }

        private Size getPreferredSize()
        {
            // The layout measures only the children, so Padding.Size adds 10 horizontally and 8
            // vertically for the margins.
            return _springLayout.GetPreferredLayoutSize(this) + Padding.Size;
        }

        private void initControls(DRAREREX.Framework.UI.Contracts.Factories.IUIControlsFactory factory)
        {
            Layer = ((IGraphicControlsFactory)factory).LayerFactory.GetDialogLayer();
            _label.Text = StringResources.CommentDialog_MosaicMask;
            _label.Layer = ((IGraphicControlsFactory)factory).LayerFactory.GetDialogLayer();
            Controls.Add(_label);
            _maskOrFill.Layer = ((IGraphicControlsFactory)factory).LayerFactory.GetDialogLayer();
            // initControls runs before the constructor sets MinimumSize, so this height is
            // whatever the base widget holds at that moment.
            _maskOrFill.FixedSize = new Size(50, MinimumSize.Height);
            Controls.Add(_maskOrFill);
            _apply.Text = "OK";
            _apply.FixedSize = new Size(50, MinimumSize.Height);
            _apply.Click += (o, e) => Hide();
            _apply.Layer = ((IGraphicControlsFactory)factory).LayerFactory.GetDialogLayer();
            Controls.Add(_apply);
        }

        private void initConstraint()
        {
            // Show calls this each time, so old constraints are cleared first rather than stacked.
            _springLayout.DiscardConstraints();
            _springLayout.SetConstraint(Edge.Left, _label, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Bottom, _label, 0, Edge.Bottom, this);
            // The check box sits 2 units right of the label, with its bottom on the label's
            // bottom.
            _springLayout.SetConstraint(Edge.Left, _maskOrFill, 2, Edge.Right, _label);
            _springLayout.SetConstraint(Edge.Bottom, _maskOrFill, 0, Edge.Bottom, _label);
            _springLayout.SetConstraint(Edge.Left, _apply, 2, Edge.Right, _label);
            // The OK button shares the check box's left offset but its bottom meets the check
            // box's top, so it is stacked above the box.
            _springLayout.SetConstraint(Edge.Bottom, _apply, 0, Edge.Top, _maskOrFill);
        }
    }
}
