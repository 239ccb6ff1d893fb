using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

namespace DRAREREX.Framework.UI.WinFormControls.CustomUIA
{
    /// <summary>
    /// UI Automation root provider of a WinForms control (created only when the registry enables
    /// custom UIA): the control is its own root, and its bounds are its client area on screen.
    /// </summary>
    public class WinForms_UIAProvider : FragmentRootProvider
    {
        public WinForms_UIAProvider(IUIAProviderSupport control)
            : base(control)
        {
        }

        public override Control RootWinFormControl
        {
            get { return _control as Control; }
        }

        public override Rectangle BoundAbs
        {
            get { return RootNativeWinBoundAbs; }
        }
    }

    /// <summary>
    /// Provider of a WinForms control that hosts a graphic widget; the widget's providers are
    /// reached as children through the control's UIAChildControls.
    /// </summary>
    public class WinFormsAsContainer_UIAProvider : WinForms_UIAProvider
    {
        public WinFormsAsContainer_UIAProvider(IUIAProviderSupport control, UniversalWidget widget)
            : base(control)
        {
        }
    }
}
