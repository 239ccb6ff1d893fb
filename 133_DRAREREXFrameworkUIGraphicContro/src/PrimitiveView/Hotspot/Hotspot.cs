/*
 * A clickable button that carries a vertex index, adds that index to the help text built by
 * SimpleButton, and routes subscriptions made through IHotspot.Click onto the Click event it
 * inherits.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Hotspot
{
    public class Hotspot : SimpleButton, IHotspot
    {
        #region HelpText

        /// <summary>
        /// Extends the base help text with the vertex index, so an override further down, such as
        /// MovableHotspot's, receives it already present.
        /// </summary>
        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("VertexIndex", VertexIndex);
                return helpText;
            }
        }
        #endregion

        #region Ctor

        public Hotspot(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(skinId, controlsFactory, renderer)
        {
        }

        #endregion

        #region public properties
        /// <summary>
        /// Defaults to 0 and is not range-checked here.
        /// </summary>
        public int VertexIndex { get; set; }
        #endregion

        #region event members

        /// <summary>
        /// Explicit implementation: handlers added through the interface land on the same inherited
        /// Click event as handlers added on the class.
        /// </summary>
        event EventHandler IHotspot.Click
        {
            add { Click += value; }
            remove { Click -= value; }
        }
        #endregion
    }
}
