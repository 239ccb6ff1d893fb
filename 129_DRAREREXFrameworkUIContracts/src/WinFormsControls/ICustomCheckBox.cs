/*
 * Declares the bitmaps a custom check box takes for its normal, hover, pressed, checked and
 * indeterminate looks.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System.Drawing;

    public interface ICustomCheckBox : IManualColoring
    {
        Bitmap NormalImage { get; set; }

        Bitmap HoverImage { get; set; }

        Bitmap PressedImage { get; set; }

        Bitmap CheckedImage { get; set; }

        Bitmap IndeterminateImage { get; set; }
    }
}
