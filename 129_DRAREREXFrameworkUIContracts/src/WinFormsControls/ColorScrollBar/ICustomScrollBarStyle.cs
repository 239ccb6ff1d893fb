/*
 * Declares the three colors a custom scroll bar style supplies: border, background and thumb.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorScrollBar
{
    using System.Drawing;
    public interface ICustomScrollBarStyle
    {
        Color BorderColor { get; set; }

        Color BackColor { get; set; }

        Color ThumbColor { get; set; }

    }
}
