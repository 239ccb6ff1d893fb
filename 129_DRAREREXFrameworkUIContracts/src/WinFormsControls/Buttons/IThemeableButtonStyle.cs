/*
 * Declares button style values a theme can set. The four colors are nullable, while FontStyle is a
 * plain enum value.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.Buttons
{
    using System.Drawing;

    public interface IThemeableButtonStyle
    {
        Color? NormalBackgroundColor { get; set; }

        Color? HoveredBackgroundColor { get; set; }

        Color? BorderColor { get; set; }

        Color? EnabledButtonsTextColor { get; set; }

        FontStyle FontStyle { get; set; }
    }
}
