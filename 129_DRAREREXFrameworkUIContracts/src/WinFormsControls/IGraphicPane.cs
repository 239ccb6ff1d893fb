/*
 * Exposes a pane's root graphic pane and lets it release WinForms control focus.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using GraphicControls;

    public interface IGraphicPane
    {
        IBaseRootPane RootPane { get; }

        void ReleaseWinFormsControlFocus();
    }
}
