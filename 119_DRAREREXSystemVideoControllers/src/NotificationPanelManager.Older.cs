using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.NotificationPanel;

namespace DRAREREX.System.Video.Controllers
{
    /// <summary>
    /// The older call shape (046's root-level TopPanelExtender) with the animation timer; this generation's panel
    /// animates itself, so the timer is not needed.
    /// </summary>
    public sealed partial class NotificationPanelManager
    {
        public NotificationPanelManager(IFrameTimer animationTimer, INotificationPanel notificationPanel, IRootCollection rootCollection)
            : this(notificationPanel, rootCollection)
        {
        }
    }
}
