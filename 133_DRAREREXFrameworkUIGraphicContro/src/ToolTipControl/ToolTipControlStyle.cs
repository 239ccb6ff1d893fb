/*
 * Holds the serializable set of image names for a tooltip: title and text label backgrounds, the
 * separator, the eight frame pieces (four corners and four sides) and the interior background.
 * When the skin is applied, ToolTipControl copies each one to its matching label or image box, and
 * the frame pieces are then sized to their images.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ToolTipControl;

namespace DRAREREX.Framework.UI.GraphicControls.ToolTipControl
{
    [Serializable]
    public class ToolTipControlStyle : IToolTipControlStyle
    {
        public string BackgroundTitleImage
        {
            get; 
            set;
        }

        public string BackgroundTextImage
        {
            get; 
            set;
        }
  
        public string SeparatorImage
        {
            get; 
            set;
        }

        public string TopLeftCorner
        {
            get;
            set;
        }

        public string TopSide
        {
            get;
            set;
        }

        public string TopRightCorner
        {
            get;
            set;
        }

        public string RightSide
        {
            get;
            set;
        }

        public string BottomRightCorner
        {
            get;
            set;
        }

        public string BottomSide
        {
            get;
            set;
        }

        public string BottomLeftCorner
        {
            get;
            set;
        }

        public string LeftSide
        {
            get;
            set;
        }

        /// <summary>
        /// Image name for the area between the four frame sides.
        /// </summary>
        public string BackgroundImageInternal
        {
            get; 
            set;
        }
    }
}
