/*
 * Like the custom check box, but with four bitmaps and no indeterminate one.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System.Drawing;

    public interface ICustomRadioButton : IManualColoring
    {
        Bitmap NormalImage { get; set; }

        Bitmap HoverImage { get; set; }

        Bitmap PressedImage { get; set; }

        Bitmap CheckedImage { get; set; }
    }
}
