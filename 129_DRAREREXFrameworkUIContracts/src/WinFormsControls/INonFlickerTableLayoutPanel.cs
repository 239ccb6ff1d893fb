/*
 * A header panel, so it has a Level, that also exposes its back color.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    public interface INonFlickerTableLayoutPanel : IHeaderPanel
    {
        System.Drawing.Color BackColor { get; set; }
    }
}
