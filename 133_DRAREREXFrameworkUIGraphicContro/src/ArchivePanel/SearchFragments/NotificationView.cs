/*
 * Displays a multi-line, clipped notification label that fills the whole widget. Callers set the
 * text and the widget's size through NotificationSize. Only a real size change resizes the widget
 * and raises PrefferedHeightChanged, and PrefferedHeight reports the height of that stored size.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
    public class NotificationView : Widget.Widget, INotificationView
    {
        private readonly ILabel _notificationLabel;
        private Size _notificationSize;

        private readonly SpringLayout _layout;

        /// <summary>
        /// The skin id styles only the label; the base widget is built without one.
        /// </summary>
        public NotificationView(string lableSkinId, IUIControlsFactory factory, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(renderer, layerFactory)
        {   
            // The label is pinned to all four edges, so it always takes the widget's full size.
            Layout = _layout = new SpringLayout();

            _notificationLabel = factory.CreateLabel(lableSkinId);
            _notificationLabel.IsMultiLine = true;
            _notificationLabel.ClippingState = true;
            Controls.Add(_notificationLabel);
            
            setConstraints();
        }

        public string Text
        {
            get
            {
                // The getter reads VisibleText, not Text, so reading back need not return the
                // string that was assigned.
                return _notificationLabel.VisibleText;
            }
            set
            {
                _notificationLabel.Text = value;
            }
        }

        public Size NotificationSize
        {
            get { return _notificationSize; }
            set
            {
                // An equal size is ignored, so listeners hear only real changes.
                if (_notificationSize != value)
                {
                    _notificationSize = value;
                    Size = _notificationSize;
                    onPrefferedHeightChanged();
                }
            }
        }

        public event EventHandler PrefferedHeightChanged;

        public int PrefferedHeight
        {
            // Reports the last size set through NotificationSize, not the current Size, which
            // other code may have changed since.
            get { return _notificationSize.Height; }
        }

        private void setConstraints()
        {
            _layout.SetConstraint(Edge.Top, _notificationLabel, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _notificationLabel, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Left, _notificationLabel, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _notificationLabel, 0, Edge.Right, this);
        }

        private void onPrefferedHeightChanged()
        {
            var handler = PrefferedHeightChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
