/*
 * Serializable menu-item style that adds nothing to SimpleButtonStyle.
 */
using System;

using DRAREREX.Framework.UI.GraphicControls.Button;

namespace DRAREREX.Framework.UI.GraphicControls.ContextMenu
{
    [Serializable]
    public class MenuItemStyle : SimpleButtonStyle
    {
        public MenuItemStyle()
        {
            
        }
    }
}
