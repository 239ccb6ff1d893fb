/*
 * Declares the settable appearance of a button drawn with separate title and description fonts,
 * paddings and colours, plus a title height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    public interface ICustomFontsButton
    {
        string Title { get; set; }
        string Description { get; set; }
        Font TitleFont { get; set; }
        Font DescriptionFont { get; set; }
        Padding TitlePadding { get; set; }
        Padding DescriptionPadding { get; set; }
        Color TitleForeColor { get; set; }
        Color DescriptionForeColor { get; set; }
        int TitleHeight { get; set; }
    }
}
