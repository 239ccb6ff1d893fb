/*
 * Context dialog holding a time range, with a flag for whether that range may be changed.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface ITimeRangeDialog : IBaseContextDialog
    {
        TimeRange TimeRange { get; set; }

        bool AllowTimeRangeChanged { get; set; }
    }
}
