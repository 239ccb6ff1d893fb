/*
 * A checkable button set up as a radio button. It has a left-aligned radio icon, vertically
 * centred default text, and a minimum width of 100 px.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class RadioButton : Button
    {
        const string DEFAULT_TEXT = "Radio button";

        public RadioButton() : base("", false,false,false,true)
        {
            SetText(DEFAULT_TEXT, 0, new Alignment(StringAlignment.Near, StringAlignment.Center), Styles.Fonts.LABEL_TEXT, null);
            SetIcon("Button.Radio", new Alignment(StringAlignment.Near, StringAlignment.Center));
            MinimumSize = new Size(100, 0);
            // The fixed height is the radio icon's minimum height but never less than 26 px; a 20
            // px icon still yields 26.
            FixedSize = new Size(0, Math.Max(IconImage.MinSize.Height, 26));

            IsCheckable = true;
            IsRadioButton = true;
        }
    }

}
