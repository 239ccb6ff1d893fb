using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail
{
    /// <summary>
    /// A button with text and skin that can be selected; IsSelected follows the button's checked state.
    /// </summary>
    public interface IThumbnail : ICompositeBackgroundButton, ISelectableItem
    {
    }
}
