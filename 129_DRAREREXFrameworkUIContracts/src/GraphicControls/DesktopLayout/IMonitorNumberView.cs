/*
 * Form contract that exposes a settable monitor number stored as a string.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    public interface IMonitorNumberView : IForm
    {
        string MonitorNumber { get; set; }
    }
}
