/*
 * A tree view that turns a left-button double-click into a single press before the base control
 * sees it.
 */
using DRAREREX.Framework.UI.WinFormControls.UserControlsBaseClasses;
using DRAREREX.Framework.UI.WinFormControls.TreeViewControl;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.BaseUtils;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    class TreeViewIgnoringDoubleClick : TreeViewMS
    {
        protected override void WndProc(ref Message m)
        {            
            if (m.Msg == 0x0203)//WM_LBUTTONDBLCLK
            {
                // The base tree view handles the second click like a first one, so no double-click
                // handling runs.
                m.Msg = 0x0201;//WM_LBUTTONDOWN
            }
            base.WndProc(ref m);
        }
    }
}
