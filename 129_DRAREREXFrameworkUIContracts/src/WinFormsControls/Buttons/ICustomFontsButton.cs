/*
 * Declares the settings of a button with two text parts, a title and a description. Each part has
 * its own font, padding, alignment and fore color. The title also has a height.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.Buttons
{
    using System.Drawing;
    using System.Windows.Forms;

    public interface ICustomFontsButton
    {
        string Title { get; set; }

        string Description { get; set; }

        Font TitleFont { get; set; }

        Font DescriptionFont { get; set; }

        /// <summary>
        /// Only the description takes string format flags; this contract gives the title no such
        /// setting.
        /// </summary>
        StringFormatFlags DescriptionStringFormatFlags { get; set; }

        Padding TitlePadding { get; set; }

        StringAlignment TitleAlignment { get; set; }

        Padding DescriptionPadding { get; set; }

        StringAlignment DescriptionAlignment { get; set; }

        int TitleHeight { get; set; }

        Color TitleForeColor { get; set; }

        Color DescriptionForeColor { get; set; }
    }
}
