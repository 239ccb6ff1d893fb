/*
 * Layout style for the event filter view: WinForms paddings for groups, check boxes and filter
 * text, plus an icon size.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog
{
    public interface IEventFilterStyle
    {
        Padding GroupPadding { get; set; }
        Padding CheckBoxMargin { get; set; }
        Padding FilterTextMargin { get; set; }
        Size IconSize { get; set; }
    }
}
