/*
 * Gives a root pane's provider a parent and a host window even when nothing sits above it in the
 * graphic tree.
 */
using DRAREREX.Framework.Utility.CustomUIA;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.CustomUIA
{
    public class BaseRootPane_UIAProvider: GraphicControl_UIAProvider
    {
        public BaseRootPane_UIAProvider(BaseRootPane widget)
            : base(widget)
        {
        }

        public override IFragmentProvider Parent
        {
            get
            {
                // With no graphic parent, the provider of the WinForms host is used if that host
                // implements IUIAProviderSupport; otherwise null.
                return base.Parent ?? (RootWinFormControl as IUIAProviderSupport)?.UIAProvider;
            }
        }

        public override Control RootWinFormControl
        {
            get { return (Control as BaseRootPane)?.PeerContainer ?? base.RootWinFormControl; }
        }
        
    }
}
