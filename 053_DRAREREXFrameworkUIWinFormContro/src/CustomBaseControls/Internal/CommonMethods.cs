/*
 * Gives a control the full name of its runtime type as its Name.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.CustomBaseControls.Internal
{
    internal static class CommonMethods
    {
        public static void CtorInit(Control control)
        {
            control.Name = control.GetType().FullName;
        }
    }
}
