/*
 * Contract for a scrollable widget that shows notification text, with a size that callers can set.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments
{
    /// <summary>
    /// Интерфейс панели, содержащей текст уведомления.
    /// </summary>
    public interface INotificationView : IScrollableContent, Widget.IWidget
    {
        string Text { get; set; }

        Size NotificationSize { get; set; }
    }
}
