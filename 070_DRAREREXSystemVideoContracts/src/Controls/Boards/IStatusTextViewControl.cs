/*
 * Declares widget contracts for showing a status. One control holds an untyped Status value and
 * reports a single required width, a style names three status images by colour, and a selectable
 * board view exchanges collections of widths.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.CustomUIA;

using System.Collections.Generic;

namespace DRAREREX.System.Video.Contracts.Controls.Boards {

    public interface IStatusTextViewControl : IWidget {
        object Status { get; set; }

        int GetRequiredWidth();
    }

    public interface IStatusTextViewControlStyle {

        string RedStatusImage { get; set; }

        string GreenStatusImage { get; set; }

        string YellowStatusImage { get; set; }
    }


    public interface IStatusViewText : IBoardSelectableView, IWidget {

        /// <summary>
        /// The widths come in as a sequence, so a view can receive several widths in one call, and
        /// GetRequaredWidth hands back a sequence of the same int type.
        /// </summary>
        void SetWidth(IEnumerable<int> widthCollection);

        IEnumerable<int> GetRequaredWidth();
    }
}
