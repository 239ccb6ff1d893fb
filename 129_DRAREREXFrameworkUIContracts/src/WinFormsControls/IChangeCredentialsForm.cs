/*
 * A credentials change dialog. Callers set its description, requirements, whether the current
 * password is asked for, and its security manager, then show it over an owner; Username and
 * Password are read-only.
 */
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Security;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    public interface IChangeCredentialsForm
    {
        string Password { get; }
        string Username { get; }
        string Description { get; set; }
        string Requirements { get; set; }
        bool RequestCurrentPassword { get; set; }
        IBaseSecurityManager SecurityManager { get; set; }
        DialogResult ShowDialog(IWin32Window owner);
    }
}
