/*
 * A panel with a settable integer Level, like IHeaderPanel.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    public interface INonFlickerPanel
    {
        int Level { set; get; }
    }
}
