/*
 * Context dialog contract for escalating an alert: the caller sets AlertId, fills the role choices
 * with BindRoles, and reads back the chosen priority and role id.
 */
using Norvivio.Bl.Events;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.BusinessLayer.Contracts.Security;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark
{
    public interface IAlertEscalateDialog : IBaseContextDialog
    {
        System.Guid AlertId { get; set; }
        EAlertPriority Priority { get; }
        System.Guid Role { get; }
        void BindRoles(ISecurityManager manager);
    }
}
