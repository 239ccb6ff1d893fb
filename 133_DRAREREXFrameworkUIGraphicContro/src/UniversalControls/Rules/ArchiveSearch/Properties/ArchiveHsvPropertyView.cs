/*
 * Edits the first HSV range of a color range search parameter with two controls side by side: an
 * HSV control for hue and saturation, and a black-and-white control for brightness. When either
 * control raises ColorsChanged, the current bounds of both controls are written back into
 * HsvRanges[0]. FillControls works the other way and pushes the stored ranges into the controls.
 * Only the first entry of HsvRanges is read or written here.
 */
using System;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System.Threading.Tasks;
using Norvivio.Bl.Primitive;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_ColorRangeParameter")]

    public class ArchiveHsvPropertyView<T> : ArchiveSearchPropertyView<ColorRangeParameter>
    {
        private HsvControl _hsvControl = new HsvControl();
        private BWControl _bwControl = new BWControl();

        public ArchiveHsvPropertyView()
        {
            var layout = new TableLayout();
            layout.Add(_hsvControl, 0, 0);
            layout.Add(new Separator(), 1,0);
            layout.Add(_bwControl, 2, 0);

            layout.Padding = LAYOUT_PADDING;

            // Both controls are set to zero colors before the handlers are attached. These calls
            // therefore cannot reach onColorsChanged and write into Parameter during construction.
            _hsvControl.SetColors(new HsvColor(0, 0, 0), new HsvColor(0, 0, 0));
            _bwControl.SetColors(new HsvColor(0, 0, 0), new HsvColor(0, 0, 0));

            _hsvControl.ColorsChanged += onColorsChanged;
            _bwControl.ColorsChanged += onColorsChanged;

            Layout = layout;
        }

        /// <summary>
        /// Rewrites all three bounds of the first range from both controls at once, whichever
        /// control fired.
        /// </summary>
        private void onColorsChanged(object? sender, EventArgs e)
        {
            var hsvMin = _hsvControl.Min;
            var hsvMax = _hsvControl.Max;

            var start = hsvMin.Hue;
            var end = hsvMax.Hue;
            // Start and end hue are passed by reference, so the call can adjust them before they
            // are stored. The stored hue range is the adjusted pair, not the raw control values.
            HsvColor.CorrectHueToShortArc(ref start,
                                          ref end);

            Parameter.HsvRanges[0].HueRange.SetBounds((float)start,
                                         (float)end);

            Parameter.HsvRanges[0].SaturationRange.SetBounds((float)hsvMin.Saturation, 
                                                (float)hsvMax.Saturation);

            // Brightness comes only from the black-and-white control, not from the HSV control.
            Parameter.HsvRanges[0].BrightnessRange.SetBounds((float)_bwControl.Min.Value, 
                                                (float)_bwControl.Max.Value);
        }

        protected override Task FillControls()
        {
            // A nonzero hue end or saturation end selects the first branch. It loads the HSV
            // control with value 1 and the brightness control with hue and saturation 1. When both
            // ends are 0, the else branch uses 0 for those fixed components instead; for example,
            // hue 0 to 0 with saturation 0 to 0 takes the else branch.
            if (Parameter.HsvRanges[0].HueRange.End != 0 ||
                Parameter.HsvRanges[0].SaturationRange.End != 0)
            {
                _hsvControl.SetColors(
                    new HsvColor(Parameter.HsvRanges[0].HueRange.Begin, Parameter.HsvRanges[0].SaturationRange.Begin, 1),
                    new HsvColor(Parameter.HsvRanges[0].HueRange.End, Parameter.HsvRanges[0].SaturationRange.End, 1));

                _bwControl.SetColors(new HsvColor(1, 1, Parameter.HsvRanges[0].BrightnessRange.Begin),
                                     new HsvColor(1, 1, Parameter.HsvRanges[0].BrightnessRange.End));
            }
            else
            {
                _bwControl.SetColors(new HsvColor(0, 0, Parameter.HsvRanges[0].BrightnessRange.Begin),
                                     new HsvColor(0, 0, Parameter.HsvRanges[0].BrightnessRange.End));

                _hsvControl.SetColors(
                    new HsvColor(Parameter.HsvRanges[0].HueRange.Begin, Parameter.HsvRanges[0].SaturationRange.Begin, 0),
                    new HsvColor(Parameter.HsvRanges[0].HueRange.End, Parameter.HsvRanges[0].SaturationRange.End, 0));
            }

            return Task.CompletedTask;
        }
    }
}
