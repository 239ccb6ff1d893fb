using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Base form of the suite's top-level windows (connection form, backup wizard, the client's
    /// main form). Its users call none of its own members: they take the plain form behaviour.
    /// </summary>
    public class SyscommandInjectoredForm : Form
    {
    }
}
