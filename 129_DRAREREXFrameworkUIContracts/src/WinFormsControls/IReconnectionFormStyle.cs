/*
 * Supplies the look of the reconnection form. Its main, title and progress fonts are settable. The
 * button colors, flat style, fore color and tools header text color are read-only.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System.Drawing;
    using System.Windows.Forms;

    using DRAREREX.Framework.UI.Utility.Theme;

    public interface IReconnectionFormStyle
    {
        #region Fonts

        ThemeFont MainFont { get; set; }

        ThemeFont TitleFont { get; set; }

        ThemeFont ProgressFont { get; set; }

        #endregion

        #region Connect and Cancel Buttons


        Color ButtonBackColor { get; }

        Color ButtonForeColor { get; }

        FlatStyle ButtonFlatStyle { get; }

        Color ForeColor { get; }
        #endregion


        Color ToolsHeaderTextColor { get; }
    }
}
