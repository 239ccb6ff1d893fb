/*
 * Shows a caption, an HsvControl and two 50x50 swatches filled with the range's Min and Max
 * colors. The swatch areas are created in CreateAreas and moved onto their placeholder separators
 * in ValidateLayout. onColorsChanged refills them whenever the HsvControl raises ColorsChanged.
 * Before CreateAreas that handler does nothing because the areas are still null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls.Images;
using Size = System.Drawing.Size;
using Color = System.Drawing.Color;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("ParameterView_ColorRangeParameter")]
    class HsvPropertyView : BaseRulePropertyView
    {
        private IRectangularArea _firstColorArea;
        private IRectangularArea _secondColorArea;

        /// <summary>
        /// These separators only reserve the layout cells where the swatches are drawn.
        /// </summary>
        private Separator _firstSeparator = new Separator();
        private Separator _secondSeparator = new Separator();
        private HsvControl _hsvControl = new HsvControl();

        public HsvPropertyView()
        {
            var layout = new TableLayout();
            layout.Add(new Label(CaptionAttribute.GetCaption(GetType())), 0, 0, 1, 2);
            layout.Add(new Separator(), 1, 0);
            layout.Add(_firstSeparator, 3, 0);
            layout.Add(_secondSeparator, 3, 1);
            // The same 50x50 size is used for both the placeholders and the swatch rectangles.
            _secondSeparator.FixedSize = _firstSeparator.FixedSize = new Size(50, 50);
            layout.Add(_hsvControl, 2, 0, 1, 2);
            layout.Padding = LAYOUT_PADDING;

            _hsvControl.ColorsChanged += onColorsChanged;

            Layout = layout;
        }

        public HsvColor MaxColor
        {
            get { return _hsvControl.Max; }
            // Keeps the current minimum and replaces only the maximum.
            set { _hsvControl.SetColors(_hsvControl.Min, value); }

        }


        protected override void CreateAreas(IGraphics graphics)
        {
            base.CreateAreas(graphics);
            _firstColorArea = graphics.CreateArea<IRectangularArea>();
            _firstColorArea.Bounds = _firstSeparator.BoundsF;
            _firstColorArea.Images = new WidgetColorImage(Color.White);
            _secondColorArea = graphics.CreateArea<IRectangularArea>();
            // The second swatch starts at a fixed rectangle until ValidateLayout moves it onto
            // _secondSeparator. The first swatch is placed on its separator right away.
            _secondColorArea.Bounds = new RectangleF(180, 80, 50, 50);
            _secondColorArea.Images = new WidgetColorImage(Color.Black);
            Areas.Add(_firstColorArea);
            Areas.Add(_secondColorArea);
            // The initial white and black images are replaced at once with the current Min and Max
            // colors.
            onColorsChanged(null, null);
        }

        public override void ValidateLayout()
        {
            base.ValidateLayout();
            // Both areas are created together in CreateAreas, so checking the first one covers
            // both.
            if (_firstColorArea != null)
            {
                _firstColorArea.Bounds = _firstSeparator.BoundsF;
                _secondColorArea.Bounds = _secondSeparator.BoundsF;
            }
        }


        private void onColorsChanged(object sender, EventArgs e)
        {
            if (_firstColorArea != null)
            {
                // The first swatch shows the sorted minimum and the second shows the maximum,
                // whichever end the user dragged first.
                _firstColorArea.Images = new WidgetColorImage(_hsvControl.Min.ToColor());
                _secondColorArea.Images = new WidgetColorImage(_hsvControl.Max.ToColor());
                Invalidate();
            }
        }
    }
}
