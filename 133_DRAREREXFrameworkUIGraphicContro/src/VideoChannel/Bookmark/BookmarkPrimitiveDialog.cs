/*
 * Shows a top-layer secondary dialog, with apply and cancel hidden, that lists a bookmark
 * primitive's time points in a scroll panel. SetPrimitivePoints rebuilds that list. It first
 * clears and unhooks the old rows, then creates one row per DateTime with its remove and select
 * events wired, and finally updates the total-count label and the remove-all button. Row events
 * are re-raised as the dialog's own events carrying the row's Position, while
 * AddTimePointRequested passes subscriptions straight to the add button. The buttons and the panel
 * are created in InitControls, so subscribing to AddTimePointRequested or calling
 * SetPrimitivePoints before InitControls runs would reach null fields.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.InfoPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    public class BookmarkPrimitiveDialog : Dialog.SecondaryDialog
    {
        public const string SKIN_ID = "{5AF9F50B-49F4-41E7-A586-397B1022C645}";
        public const string SCROLL_PANEL_SKIN_ID = "{C033DDB7-66DE-4823-AB68-2161A6669D47}";

        /// <summary>
        /// Height in pixels of each time-point row. It is also passed to the panel as its control
        /// size.
        /// </summary>
        private const int ITEM_HEIGHT = 20;
        /// <summary>
        /// Starting height of the scroll panel, restored each time the list is cleared.
        /// </summary>
        private const int MASK_PANEL_HEIGHT = 60;

        private IInfoPanelView _infoPanelView;
        private ICompositeBackgroundButton _addTimePointButton;
        private IScrollPanel _timePointsPanel;
        private ISimpleButton _removeAllPointsButton;

        /// <summary>
        /// Subscribers are attached to the add button's Click itself, so the sender they receive is
        /// the button, not the dialog.
        /// </summary>
        public event EventHandler AddTimePointRequested
        {
            add => _addTimePointButton.Click += value;
            remove => _addTimePointButton.Click -= value;
        }

        /// <summary>
        /// Raised after a row removes itself, carrying that row's time.
        /// </summary>
        public event DataEventHandler<DateTime> RemovePrimitivePointRequested;
        public event EventHandler RemoveAllPrimitivePointsRequested;
        public event DataEventHandler<DateTime> PrimitivePointSelected;

        /// <summary>
        /// Text shown beside the primitive-type caption, read and written straight through the
        /// value label.
        /// </summary>
        public string PrimitiveTypeName
        {
            get { return _primitiveTypeValueLabel.Text; }
            set { _primitiveTypeValueLabel.Text = value; }
        }

        private readonly Label _primitiveTypeCaptionLabel = new Label(null);
        private readonly Label _primitiveTypeValueLabel = new Label(null);
        private readonly Label _timePointsLabel = new Label(null);
        private readonly Label _totalPointsCountLabel = new Label(null);

        public BookmarkPrimitiveDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(SKIN_ID, factory, renderer)
        {
            Caption = StringResources.BookmarkPrimitiveDialog_Caption;

            ApplyButton.IsVisible = false;
            CancelButton.IsVisible = false;

            // Places the dialog on the top layer given by the factory's layer factory.
            Layer = factory.LayerFactory.GetTopLayer();
        }

        protected override void InitControls()
        {
            base.InitControls();

            _primitiveTypeCaptionLabel.Text = StringResources.BookmarkPrimitiveDialog_PrimitiveType;
            ContentPanel.Controls.Add(_primitiveTypeCaptionLabel);

            ContentPanel.Controls.Add(_primitiveTypeValueLabel);

            _infoPanelView = ControlsFactory.CreateInfoMultiLinePreview("{18217D9D-BA59-411E-A84A-59AF93D8799C}");
            ContentPanel.Controls.Add(_infoPanelView);
            // Fixed note text shown across the full width below the type labels.
            _infoPanelView.InfoText = StringResources.BookmarkPrimitiveDialog_Note;

            _addTimePointButton = CreateButton();
            _addTimePointButton.Text = StringResources.Global_Add;
            _addTimePointButton.Padding = new Padding(5, 0, 5, 0);
            ContentPanel.Controls.Add(_addTimePointButton);

            _timePointsLabel.Text = StringResources.BookmarkPrimitiveDialog_PrimitivePoints;
            ContentPanel.Controls.Add(_timePointsLabel);

            _timePointsPanel = ControlsFactory.CreateScrollPanelWithBar(SCROLL_PANEL_SKIN_ID);
            // Single column, so each row can be given the panel's full client width.
            _timePointsPanel.IsMultipleColumnsSupported = false;
            _timePointsPanel.Size = new Size(0, MASK_PANEL_HEIGHT);
            _timePointsPanel.ControlSize = new Size(ITEM_HEIGHT, ITEM_HEIGHT);
            // When the panel is resized, every existing row is re-widened to match.
            _timePointsPanel.SizeChanged += primitivePointsPanel_SizeChanged;
            ContentPanel.Controls.Add(_timePointsPanel);

            _removeAllPointsButton = CreateButton();
            _removeAllPointsButton.Text = StringResources.BookmarkPrimitiveDialog_DeleteAllPoints;
            _removeAllPointsButton.Click += removeAllPointsButton_Click;
            ContentPanel.Controls.Add(_removeAllPointsButton);

            ContentPanel.Controls.Add(_totalPointsCountLabel);

            // Starting at zero gives the count label its text and disables remove-all before any
            // points arrive.
            updateTotalCount(0);
        }

        public void SetPrimitivePoints(IEnumerable<DateTime> points)
        {
            // Clearing first means a second call replaces the rows instead of appending to them,
            // and the handlers on the old rows are released.
            clearPrimitivePoints();

            // A null argument is treated as an empty list, so the count shows 0. The list is built
            // once, so the row count and the total always agree.
            var pointsList = points?.ToList() ?? new List<DateTime>();
            foreach (var point in pointsList)
            {
                var view = ControlsFactory.CreateBookmarkDialogTimePoint(point, string.Empty);
                view.RemoveRequested += item_RemoveRequested;
                view.Selected += item_Selected;
                // Each row uses the panel's layer, so it is drawn together with the panel.
                view.Layer = _timePointsPanel.Layer;

                _timePointsPanel.Add(view);
                // The size is set after the row is added, using the panel's client width. For
                // example, a client width of 300 gives a 300x20 row.
                view.Size = new Size(_timePointsPanel.ClientSize.Width, ITEM_HEIGHT);
            }

            updateTotalCount(pointsList.Count);

            UpdateConstraint();
        }

        private void updateTotalCount(int count)
        {
            // Shows the localized caption followed by the number, e.g. the caption then "3" for
            // three points.
            _totalPointsCountLabel.Text = $"{StringResources.BookmarkPrimitiveDialog_TotalPoints} {count}";
            // Remove-all is enabled only while at least one point exists.
            _removeAllPointsButton.IsEnabled = count > 0;
        }

        protected override void UpdateConstraint()
        {
            base.UpdateConstraint();

            ContentPanelLayout.SetConstraint(Edge.Top, _primitiveTypeCaptionLabel, 5, Edge.Top, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Left, _primitiveTypeCaptionLabel, 0, Edge.Left, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.Top, _primitiveTypeValueLabel, 5, Edge.Top, ContentPanel);
            // The value label starts at the caption's right edge, on the same top line.
            ContentPanelLayout.SetConstraint(Edge.Left, _primitiveTypeValueLabel, 0, Edge.Right, _primitiveTypeCaptionLabel);

            ContentPanelLayout.SetConstraint(Edge.Top, _infoPanelView, 5, Edge.Bottom, _primitiveTypeCaptionLabel);
            ContentPanelLayout.SetConstraint(Edge.Left, _infoPanelView, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _infoPanelView, 0, Edge.Right, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.Top, _addTimePointButton, 5, Edge.Bottom, _infoPanelView);
            ContentPanelLayout.SetConstraint(Edge.Right, _addTimePointButton, 0, Edge.Right, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.Left, _timePointsLabel, 0, Edge.Left, ContentPanel);
            // Sits at the left on the same row as the add button, centred on it vertically.
            ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _timePointsLabel, 0, Edge.VerticalCenter, _addTimePointButton);

            // Remove-all is pinned to the bottom right, and the count label is centred beside it
            // at the left.
            ContentPanelLayout.SetConstraint(Edge.Bottom, _removeAllPointsButton, 0, Edge.Bottom, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _removeAllPointsButton, 0, Edge.Right, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _totalPointsCountLabel, 0, Edge.VerticalCenter, _removeAllPointsButton);
            ContentPanelLayout.SetConstraint(Edge.Left, _totalPointsCountLabel, 0, Edge.Left, ContentPanel);

            // The panel is stretched between the add button above and the remove-all button below,
            // with 5-pixel gaps. Its height follows the space left between them.
            ContentPanelLayout.SetConstraint(Edge.Top, _timePointsPanel, 5, Edge.Bottom, _addTimePointButton);
            ContentPanelLayout.SetConstraint(Edge.Left, _timePointsPanel, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _timePointsPanel, 0, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Bottom, _timePointsPanel, -5, Edge.Top, _removeAllPointsButton);
        }

        private void primitivePointsPanel_SizeChanged(object sender, EventArgs e)
        {
            // Re-widens each row to the new client width, keeping ITEM_HEIGHT.
            for (int i = 0; i < _timePointsPanel.Count; i++)
            {
                _timePointsPanel.GetControlAt(i).Size = new Size(_timePointsPanel.ClientSize.Width, ITEM_HEIGHT);
            }
        }

        private void clearPrimitivePoints()
        {
            // Handlers are unhooked before disposal, so rows being removed no longer call back
            // into the dialog.
            for (int i = 0; i < _timePointsPanel.Count; i++)
            {
                if (_timePointsPanel.GetControlAt(i) is IBookmarkDialogTimePoint bookmarkInfo)
                {
                    bookmarkInfo.RemoveRequested -= item_RemoveRequested;
                    bookmarkInfo.Selected -= item_Selected;
                }
            }

            _timePointsPanel.RemoveAndDisposeAll();
            // Puts the panel back to its starting height once it is empty.
            _timePointsPanel.Size = new Size(0, MASK_PANEL_HEIGHT);

            updateTotalCount(0);

            UpdateConstraint();
        }

        private void item_RemoveRequested(object sender, EventArgs e)
        {
            // Ignores senders that are not time-point rows.
            if (!(sender is IBookmarkDialogTimePoint view))
            {
                return;
            }

            view.RemoveRequested -= item_RemoveRequested;
            view.MouseClick -= item_Selected;
            _timePointsPanel.Remove(view);
            view.Dispose();

            // The count is read back from the panel after the removal, so 3 rows become 2.
            updateTotalCount(_timePointsPanel.Count);
            // Raised after the row is gone, with the removed row's Position, so the listener can
            // drop that time.
            CallHelper.Call(RemovePrimitivePointRequested, this, view.Position);
        }

        private void item_Selected(object sender, EventArgs e)
        {
            if (sender is IBookmarkDialogTimePoint view)
            {
                // Selecting a row is forwarded with that row's time.
                CallHelper.Call(PrimitivePointSelected, this, view.Position);
            }
        }

        private void removeAllPointsButton_Click(object sender, EventArgs e)
        {
            // The rows are cleared locally first, then listeners are told to remove all points.
            // The event carries no data.
            clearPrimitivePoints();
            CallHelper.Call(RemoveAllPrimitivePointsRequested, this);
        }
    }
}
