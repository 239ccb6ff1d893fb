/*
 * Shows a text status in a label that fills the whole widget. Status stores the value and copies
 * it into the label, and GetRequiredWidth measures the visible text.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.Framework.UI.Contracts.LayoutManager;


namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class TextViewControl : Widget, IStatusTextViewControl
    {
        private readonly ILabel _text;
        private readonly SpringLayout _layout;
        private object _status;

        public TextViewControl(string labelSkinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(string.Empty, renderer, factory.LayerFactory)
        {
            _layout = new SpringLayout();
            Layout = _layout;

            _text = factory.CreateLabel(labelSkinId);
            _text.IsEnabled = false;
            Controls.Add(_text);

            setConstraints();
        }

        public object Status
        {
            get { return _status; }
            set
            {
                _status = value;
                // The value must be a string or null; any other type throws InvalidCastException.
                _text.Text = (string)value;
            }
        }

        public int GetRequiredWidth()
        {
            // Measures only the currently visible text, so the width follows the last Status
            // assigned.
            return _text.GetRequiredWidth(_text.VisibleText);
        }

        private void setConstraints()
        {
            // All four edges are pinned to this widget, so the label takes whatever size the
            // container gives the cell.
            _layout.SetConstraint(Edge.Left, _text, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _text, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Top, _text, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _text, 0, Edge.Bottom, this);
        }
    }
}
