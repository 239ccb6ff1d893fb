/*
 * Exposes the back color, font, fore color and border style of a password text box.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System.Drawing;
    using System.Windows.Forms;

    public interface IPasswordTextBox
    {
        Color BackColor { get; set; }

        Font Font { get; set; }

        Color ForeColor { get; set; }

        BorderStyle BorderStyle { get; set; }
    }
}
