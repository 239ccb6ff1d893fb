/*
 * Edits a color-range search parameter through two pickers laid out side by side in a table: an
 * HSV control for hue and saturation, and a black-and-white control for brightness. Each picker's
 * ColorsChanged handler writes its bounds into the parameter. A black-and-white edit also zeroes
 * hue and saturation. FillControls reads the parameter back, shows it in one picker and resets the
 * other to black, choosing by whether any hue or saturation end is nonzero.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using ColorRangeParameter = DRAREREX.System.MomentQuest.Model.Criterion.Parameters.ColorRangeParameter;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    using global::System;

    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.Utility;

    [Caption("ParameterView_ColorRangeParameter")]
    public class ArchiveHsvPropertyView : ArchiveSearchPropertyView<ColorRangeParameter>
    {
        private readonly Separator _firstSeparator = new Separator();
        private readonly Separator _secondSeparator = new Separator();
        private readonly HsvControl _hsvControl = new HsvControl();
        private readonly BWControl _bwControl = new BWControl();

        public ArchiveHsvPropertyView()
        {
            var layout = new TableLayout();
            layout.Add(_hsvControl, 0, 0);
            layout.Add(new Separator(), 1, 0);
            layout.Add(_bwControl, 2, 0);
            layout.Padding = BaseRulePropertyView.LAYOUT_PADDING;
            _hsvControl.ColorsChanged += onHSVColorsChanged;
            _bwControl.ColorsChanged += onBWColorsChanged;
            this.Layout = layout;
        }

        private void onHSVColorsChanged(Object sender, EventArgs e)
        {
            HsvColor minColor = _hsvControl.Min;
            HsvColor maxColor = _hsvControl.Max;
            // The hue bounds are passed by reference, so they may be rewritten before they are
            // stored.
            HsvColor.CorrectHueToShortArc(ref minColor.Hue, ref maxColor.Hue);
            this.Parameter.HueRange.SetBounds(minColor.Hue, maxColor.Hue);
            // An HSV edit leaves BrightnessRange unchanged.
            this.Parameter.SaturationRange.SetBounds(minColor.Saturation, maxColor.Saturation);
        }

        private void onBWColorsChanged(Object sender, EventArgs e)
        {
            HsvColor minColor = _bwControl.Min;
            HsvColor maxColor = _bwControl.Max;
            // The HSV handler is detached while hue and saturation are zeroed, so it cannot run
            // during those two calls.
            this._hsvControl.ColorsChanged -= onHSVColorsChanged;
            this.Parameter.HueRange.SetBounds(0, 0);
            this.Parameter.SaturationRange.SetBounds(0, 0);
            this._hsvControl.ColorsChanged += onHSVColorsChanged;
            this.Parameter.BrightnessRange.SetBounds(minColor.Value, maxColor.Value);
        }

        protected override void FillControls()
        {
            // onBWColorsChanged stores 0 to 0 for both hue and saturation, so after a
            // black-and-white edit this test is false and the brightness branch runs.
            if (this.Parameter.HueRange.End != 0 || this.Parameter.SaturationRange.End != 0)
            {
                // Value is fixed at 1 here, because brightness is not part of the HSV range.
                this._hsvControl.SetColors(
                    new HsvColor(this.Parameter.HueRange.Begin, this.Parameter.SaturationRange.Begin, 1),
                    new HsvColor(this.Parameter.HueRange.End, this.Parameter.SaturationRange.End, 1));
                this._bwControl.SetColors(new HsvColor(0, 0, 0), new HsvColor(0, 0, 0));
            }
            else
            {
                this._bwControl.SetColors(
                    new HsvColor(0, 0, this.Parameter.BrightnessRange.Begin),
                    new HsvColor(0, 0, this.Parameter.BrightnessRange.End));
                this._hsvControl.SetColors(new HsvColor(0, 0, 0), new HsvColor(0, 0, 0));
            }
        }
    }
}
