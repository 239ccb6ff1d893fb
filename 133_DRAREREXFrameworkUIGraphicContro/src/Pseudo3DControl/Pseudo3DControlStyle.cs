/*
 * Settings for a pseudo-3D control: the image folder and column count for the slice matrix, the
 * normal-state image, the alpha values, the motion region, the press-offset tolerance and the
 * return-animation speed divisor.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.Pseudo3DControl
{
	[Serializable]
	public class Pseudo3DControlStyle
	{
        /// <summary>
        /// With the default of 3, each return frame moves one third of the remaining distance, but
        /// at least one slice.
        /// </summary>
        private const int DENOMINATOR_SPEED_DEFAULT = 3;

        public Pseudo3DControlStyle()
        {
            SpeedDenominator = DENOMINATOR_SPEED_DEFAULT;
        }

        public byte NormalAlpha { get; set; }
        public byte DisabledAlpha { get; set; }
        public int ColumnCount { get; set; }
        
        public string FolderName { get; set; }
        public string NormalStateImage { get; set; }
        
        public int SpeedDenominator { get; set; }
        public Rectangle MotionRegion { get; set; }

        public Point MaxAllowedMousePositioningError { get; set; }
	}    
}
