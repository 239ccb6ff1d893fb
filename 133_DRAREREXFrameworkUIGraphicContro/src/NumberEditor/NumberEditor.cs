using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.NumberEditor
{
    /// <summary>
    /// Represents number editor.
    /// </summary>
    public class NumberEditor : Widget.Widget, INumberEditor
    {
        private INumberPicker _valueControl;
        private ILabel _title;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DRAREREX.Framework.UI.GraphicControls.NumberEditor.NumberEditor"/> class.
        /// </summary>
        /// <param name="skinId">Skin identifier.</param>
        /// <param name="renderer">Renderer.</param>
        /// <param name="layerFactory">Layer factory.</param>
        /// <param name="valueControl">Value control.</param>
        /// <param name="title">Title.</param>
        public NumberEditor(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory, INumberPicker valueControl, ILabel title) : base(skinId, renderer, layerFactory)
        {
            _title = Guard.ArgumentNotNull(title, "title");
            _valueControl = Guard.ArgumentNotNull(valueControl, "valueControl");

            // The title must be in Controls before the constraints that refer to it are set.
            Controls.Add(_title);
            Controls.Add(_valueControl);

            SpringLayout layout = new SpringLayout();
            Layout = layout;
            setConstraints(layout);
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Text
        {
            get { return _title.Text; }
            set { _title.Text = value; }
        }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        public int Number
        {
            get { return _valueControl.Value; }
            // No clamping happens here. Range checking is left to the picker.
            set { _valueControl.Value = value; }
        }

        /// <summary>
        /// Sets the value range.
        /// </summary>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Maximum value.</param>
        public void SetMinMaxConstraints(int minValue, int maxValue)
        {
            _valueControl.SetMinMaxConstraints(minValue, maxValue);
        }


        private void setConstraints(SpringLayout layout)
        {
            // Clears any earlier constraints so this is the only set that applies.
            layout.DiscardConstraints();
            layout.SetConstraint(Edge.Left, _title, 0, Edge.Left, this);
            layout.SetConstraint(Edge.VerticalCenter, _title, 0, Edge.VerticalCenter, this);
            // The picker starts 5 pixels right of the title's right edge, so a longer title pushes
            // it further right. Both are centred vertically on the editor.
            layout.SetConstraint(Edge.Left, _valueControl, 5, Edge.Right, _title);
            layout.SetConstraint(Edge.VerticalCenter, _valueControl, 0, Edge.VerticalCenter, this);
        }
    }
}
