/*
 * Returns a width wide enough for the button's text in its font plus fixed padding, never narrower
 * than the current width.
 */
using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility
{
    public static class ButtonHelper
    {
        private const int DEFAULT_PADDING = 10;

        public static Int32 MeasureText(Button button)
        {
            int minWidth = TextRenderer.MeasureText(button.Text, button.Font).Width + DEFAULT_PADDING;

            return Math.Max(button.Width, minWidth);
        }
    }
}
