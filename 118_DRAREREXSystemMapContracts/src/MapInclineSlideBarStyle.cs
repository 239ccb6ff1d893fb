/*
 * Serializable settings for the incline slide bar: its width, its Windows Forms margins, and the
 * material names for the bar, its bottom and top ends, and its mark.
 */
using System;
using System.Windows.Forms;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts
{
    [Serializable]
    public class MapInclineSlideBarStyle
    {
        public float Width { get; set; }
        public Padding Margins { get; set; }
        public string BarMaterialName { get; set; }
        public string BarBottomMaterialName { get; set; }
        public string BarTopMaterialName { get; set; }
        public string BarMarkMaterialName { get; set; }
    }
}
