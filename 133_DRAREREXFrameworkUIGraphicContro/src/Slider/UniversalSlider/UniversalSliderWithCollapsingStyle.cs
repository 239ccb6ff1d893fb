/*
 * A serializable settings holder for the collapsed slider look: image resource names, image size,
 * work-part offset and width, and the filling image, height and vertical offset that
 * UniversalSliderWithCollapsing applies when collapsed.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.Slider.UniversalSlider
{
    [Serializable]
    public class UniversalSliderWithCollapsingStyle
    {
        public Size SliderImageSize { get; set; }

        public int SliderWorkPartOffset { get; set; }

        public int SliderWorkPartWidth { get; set; }

        public string SliderImage { get; set; }

        public string SliderImageForMinimumValue { get; set; }

        public int SliderFillingHeight { get; set; }

        public int SliderFillingVerticalOffset { get; set; }

        public string SliderFillingImage { get; set; }
    }
}
