/*
 * Holds the serializable style settings of a time box: composite background images for the
 * hovered, normal and pressed states, an offset and alignment for its image, and four strings
 * naming the icons for record-status cases.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;         
using DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox; 

namespace DRAREREX.Framework.UI.GraphicControls.TimeBox
{    
     [Serializable]
    public class TimeBoxStyle : ITimeBoxStyle
    {
        public ICompositeBackgroundImage HoveredBackgroundImage
        {
            get;
            set;
        }

        public ICompositeBackgroundImage NormalBackgroundImage
        {
            get;
            set;
        }
        public ICompositeBackgroundImage PressedBackgroundImage
        {
            get;
            set;
        }
   

        /// <summary>
        /// An integer offset for the record icon; the class stores it as given and checks no range.
        /// </summary>
        public int  RecordIconOffset
        {
            get;
            set;
        }
       

        public ContentAlignment ImageAlign
        {
            get;
            set;
        }

        /// <summary>
        /// Each of these four icon properties holds a plain string, and the class does not check or
        /// resolve it.
        /// </summary>
        public string RecordStatusOnIcon
        {
            get;
            set;
        }
        public string RecordStatusOffIcon
        {
            get;
            set;
        }

        public string RecordStatusNotAvailableIcon
        {
            get;
            set;
        }

        public string RecordStatusNoAccessToArchiveIcon
        {
            get;
            set;
        }
    }
}
