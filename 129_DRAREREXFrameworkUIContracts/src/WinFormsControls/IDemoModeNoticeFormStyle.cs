/*
 * Supplies the look of the demo mode notice form. The OK button size, the button and table colors,
 * the flat style and the fore color are read-only. It also has three settable theme fonts for the
 * form, its button and its labels.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System.Drawing;
    using System.Windows.Forms;

    using DRAREREX.Framework.UI.Utility.Theme;

    public interface IDemoModeNoticeFormStyle
    {
        Size OkButtonSize { get; }

        Color ButtonBackColor { get; }

        Color ButtonForeColor { get; }

        FlatStyle ButtonFlatStyle { get; }

        Color TableBackColor { get; }

        Color ForeColor { get; }

        ThemeFont FormFont { get; set; }

        ThemeFont ButtonFont { get; set; }

        ThemeFont LabelFont { get; set; }
    }
}
