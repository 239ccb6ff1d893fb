/*
 * Gives a WinFormsControlAdapter<T> the same UI Automation behaviour as any GraphicControl, adding
 * nothing.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.GraphicControls.CustomUIA
{
    public class WinFormsControlAdapter_UIAProvider<T> : GraphicControl_UIAProvider where T : class, IWinFormsControl
    {
        public WinFormsControlAdapter_UIAProvider(WinFormsControlAdapter<T> adapter)
            : base(adapter)
        {
        }
    }
}
