/*
 * Shrinkable button with an image name for each state and SwitchTo to move between the two states.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ShrinkButton
{
    /// <summary>
    /// Свернутая кнопка.
    /// </summary>
    public interface IShrinkButton : ISimpleButton
    {
        string ShrinkedImage { get; }
        string ExpandedImage { get; }
        void SwitchTo(bool isShrinked);
    }
}
