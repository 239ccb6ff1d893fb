/*
 * Describes how a digital zoom scale is drawn: two bitmaps, a primary and a secondary color, and a
 * horizontal cursor offset, all as plain settable properties. The [Serializable] attribute lets
 * the runtime serializer accept instances.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;


namespace DRAREREX.Framework.UI.GraphicControls.DigitalZoom
{
    [Serializable]
    public class ZoomScaleStyle : IZoomScaleStyle
    {
        public Bitmap ScaleFilling
        {
            get;
            set;
        }

        public Bitmap Scale 
        {
            get;
            set;
        }

        public Color SecondScaleColor
        {
            get; set;
        }

        public Color PrimaryScaleColor
        {
            get; set;
        }

        public int OffsetCursorX
        {
            get; set;
        }
    }
}
