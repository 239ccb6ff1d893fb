/*
 * Holds the serializable skin settings for one drop-down menu item: its padding and its background
 * images for the normal and hover states. DropDownMenuItem copies these values when a skin is
 * applied. It takes the hover padding from Padding and switches between the two images as hover
 * changes.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.DropDownMenu
{
    [Serializable]
    public class DropDownMenuItemStyle
    {
        private CompositeBackgroundImage _normalBackgroundImage;
        private CompositeBackgroundImage _hoverBackgroundImage;
        /// <summary>
        /// This is the Windows Forms Padding type, the same type the item uses.
        /// </summary>
        private Padding _padding;

        public Padding Padding
        {
            get { return _padding; }
            set
            {
                _padding = value;
            }
        }

        public CompositeBackgroundImage NormalBackgroundImage
        {
            get { return _normalBackgroundImage; }
            set
            {
                _normalBackgroundImage = value;
            }
        }

        public CompositeBackgroundImage HoverBackgroundImage
        {
            get { return _hoverBackgroundImage; }
            set
            {
                _hoverBackgroundImage = value;
            }
        }
    }
}
