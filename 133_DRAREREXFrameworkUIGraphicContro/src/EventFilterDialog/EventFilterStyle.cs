/*
 * Holds the spacing values and icon size that an event filter view reads through its Style; the
 * view uses FilterTextMargin's Left, Right and Top to place labels, and the class is marked
 * serializable.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.EventFilterDialog
{
    /// <summary>
    /// Стиль фильтра событий.
    /// </summary>
    [global::System.Serializable]
    public class EventFilterStyle:IEventFilterStyle
    {
        public Padding GroupPadding { get; set; }
        public Padding CheckBoxMargin { get; set; }
        public Padding FilterTextMargin { get; set; }
        public Size IconSize { get; set; }
    }
}
