/*
 * Shows an event filter view above Apply and Cancel buttons. The constructor builds the view from
 * the initial filter and pins it to the content panel. It then moves the dialog to the factory's
 * top layer and places the buttons under the view. The buttons must be placed after the view
 * exists, because their constraints anchor to its bottom edge. SelectedFilter reads straight from
 * the view on each call.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.EventFilterDialog
{
    /// <summary>
    /// EventFilterDialog graphical dialog.
    /// </summary>
    public class EventFilterDialog : Dialog.Dialog, IEventFilterDialog
    {
        /// <summary>
        /// Padding is a struct, so this starts at zero on every side. The constructor reads it
        /// before any caller can set it, so assigning CommandButtonMargin later does not move the
        /// buttons.
        /// </summary>
        private global::System.Windows.Forms.Padding _commandButtonMargin;
        private IEventFilterView _eventFilterView = null;

        public EventFilterDialog(EventFilter initialFilter, 
                                 string skinId, 
                                 IUIControlsFactory factory,
                                 IGraphicControlRenderer renderer)
            : base(skinId,
                   "{26C0C772-74E9-4C00-8225-E633316D1892}",
                   factory,
                   renderer)
        {
            initializeControls(initialFilter);

            Layer = factory.LayerFactory.GetTopLayer();

            arrangeCommandButtons();
        }

        public EventFilter SelectedFilter
        {
            get { return _eventFilterView.SelectedFilter; }
        }

        public global::System.Windows.Forms.Padding CommandButtonMargin
        {
            get { return _commandButtonMargin; }
            set { _commandButtonMargin = value; }
        }

        private void initializeControls(EventFilter initialFilter)
        {
            _eventFilterView = ControlsFactory.CreateEventFilterView(string.Empty, initialFilter);
            ContentPanel.Controls.Add(_eventFilterView);

            ContentPanelLayout.SetConstraint(Edge.Left, _eventFilterView, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _eventFilterView, 0, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _eventFilterView, 0, Edge.Top, ContentPanel);
            // The -35 offset ends the view 35 units above the panel's bottom.
            // arrangeCommandButtons places the buttons in that strip.
            ContentPanelLayout.SetConstraint(Edge.Bottom, _eventFilterView, -35, Edge.Bottom, ContentPanel);
        }

        private void arrangeCommandButtons()
        {
            // The cast throws InvalidCastException if the content panel uses any other layout
            // type.
            SpringLayout layout = (SpringLayout) ContentPanel.Layout;
            // Apply's right edge sits Margin.Right left of the panel's horizontal center. Cancel's
            // left edge sits Margin.Left right of it, so the gap between the pair is Right + Left.
            // Both tops sit Margin.Top below the view.
            layout.SetConstraint(Edge.Right, ApplyButton, -_commandButtonMargin.Right, Edge.HorizontalCenter, ContentPanel);
            layout.SetConstraint(Edge.Top, ApplyButton, _commandButtonMargin.Top, Edge.Bottom, _eventFilterView);

            layout.SetConstraint(Edge.Left, CancelButton, _commandButtonMargin.Left, Edge.HorizontalCenter, ContentPanel);
            layout.SetConstraint(Edge.Top, CancelButton, _commandButtonMargin.Top, Edge.Bottom, _eventFilterView);
        }
    }
}
