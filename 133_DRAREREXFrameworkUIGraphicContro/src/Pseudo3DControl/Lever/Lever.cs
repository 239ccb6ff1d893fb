/*
 * A pseudo-3D stick that also carries a caption label. The constructor creates the label from the
 * factory, adds it as a child, and lays children out with a spring layout. When the skin is
 * applied, the label text and top padding come from LeverStyle, which is separate from the base
 * Style. The caption is pinned to the lever's top-left before the base loads images and sizes the
 * control.
 */
using System;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl.Lever;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Pseudo3DControl;
using DRAREREX.Framework.UI.Contracts;


namespace DRAREREX.Framework.UI.GraphicControls.Pseudo3DControl.Lever
{
    public class Lever: AbstractPseudo3DControl, ILever
    {
        private readonly SpringLayout _layout;
        private readonly ILabel _caption;

        private LeverStyle _style;

        public Lever(string skinId, IGraphicControlsFactory factory, IPseudo3DControlRenderer renderer, string labelSkin)
            : base(skinId, renderer, factory.LayerFactory)
        {
            Guard.ArgumentNotNull(factory, "factory");

            _caption = factory.CreateLabel(labelSkin);
            Controls.Add(_caption);
            _layout = new SpringLayout();
            Layout = _layout;

            _style = new LeverStyle();
        }

        public LeverStyle LeverStyle
        {
            get { return _style; }
            set { _style = value; }
        }

        protected override void OnSkinApplied()
        {
            _caption.Text = _style.LabelText;

            // The caption's top sits LabelTopPadding below the lever's top, and its left edge
            // lines up with the lever's.
            _layout.SetConstraint(Edge.Top, _caption, _style.LabelTopPadding, Edge.Top, this);
            _layout.SetConstraint(Edge.Left, _caption, 0, Edge.Left, this);

            base.OnSkinApplied();
        }
    }

     /// <summary>
     /// Caption settings read in Lever.OnSkinApplied, so changes take effect the next time the skin
     /// is applied.
     /// </summary>
     [Serializable]
    public class LeverStyle
    {
        private int _labelTopPadding;
        private string _labelText;

        public int LabelTopPadding
        {
            get { return _labelTopPadding; }
            set { _labelTopPadding = value; }
        }
        
        public string LabelText
        {
            get { return _labelText; }
            set { _labelText = value; }
        } 
    }
}
