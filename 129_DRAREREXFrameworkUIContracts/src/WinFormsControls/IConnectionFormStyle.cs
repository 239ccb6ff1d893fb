/*
 * Supplies fonts and button appearance for the connection form. The five theme fonts are settable.
 * Button sizes, colors, flat style, text shift and fore color are read-only.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System.Drawing;
    using System.Windows.Forms;

    using DRAREREX.Framework.UI.Utility.Theme;

    public interface IConnectionFormStyle
    {
        #region Fonts

        ThemeFont FormFont { get; set; }

        ThemeFont MainFont { get; set; }

        ThemeFont PasswordFont { get; set; }

        ThemeFont HintFont { get; set; }

        ThemeFont PasswordRequirementsFont { get; set; }

        #endregion

        #region Connect and Cancel Buttons

        Size ConnectButtonSize { get; }

        Size CancelButtonSize { get; }

        Color ButtonBackColor { get; }
        
        Color ButtonForeColor { get; }

        FlatStyle ButtonFlatStyle { get; }
        
        int ButtonTextVerticalShift { get; }
        
        Color ForeColor { get; }
        #endregion

        Size RestartChoiceButtonSize { get; }

        /// <summary>
        /// The restart choice button's bitmap is given by name rather than as an image.
        /// </summary>
        string RestartChoiceButtonBitmap { get; }
    }
}
