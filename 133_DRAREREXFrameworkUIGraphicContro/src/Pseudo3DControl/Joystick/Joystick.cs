/*
 * Joystick adds no behavior of its own. It passes its skin id, renderer and layer factory to the
 * base pseudo-3D control, which supplies all stick, animation and notification logic.
 */
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl.Joystick;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl;

namespace DRAREREX.Framework.UI.GraphicControls.Pseudo3DControl.Joystick
{
	public class Joystick : AbstractPseudo3DControl, IJoystick
    {
        public Joystick(string skinId, IPseudo3DControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {

        }

    }
}
