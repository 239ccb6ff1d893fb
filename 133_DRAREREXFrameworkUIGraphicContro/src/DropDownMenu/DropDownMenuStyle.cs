/*
 * Holds the serializable menu-level sizing: the minimum sizes that DropDownMenu pushes into each
 * item for the hover and normal states. When a skin is applied, the hover size also becomes the
 * menu's own minimum size.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.DropDownMenu
{
    [Serializable]
    public class DropDownMenuStyle
    {
        private Size _hoverStateItemMinimumSize;
        private Size _normalStateItemMinimumSize;

        public Size HoverStateItemMinimumSize
        {
            get { return _hoverStateItemMinimumSize; }
            set
            {
                _hoverStateItemMinimumSize = value;
            }
        }

        public Size NormalStateItemMinimumSize
        {
            get { return _normalStateItemMinimumSize; }
            set 
            { 
                _normalStateItemMinimumSize = value;
            }
        }
    }
}
