/*
 * Base alert panel controller contract plus an event filter that callers can read and replace.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.AlertPanel
{
    public interface IArchiveAlertPanelController : IBaseAlertPanelController
    {
        AlertPanelEventFilter Filter { get; set; }
    }
}
