using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
    /// <summary>
    /// The older six-skin call shape of <see cref="IGraphicControlsFactory.CreateSlideButtonContainer"/>, with a
    /// minimised skin for the button and for the top button.
    /// </summary>
    public static class GraphicControlsFactoryMinSkinSlideButtonExtensions
    {
        /// <summary>
        /// The current container has no minimised skins: the two are not used.
        /// </summary>
        public static ISlideButtonContainer CreateSlideButtonContainer(this IGraphicControlsFactory factory,
            string buttonMaxSkinId, string buttonSkinId, string buttonMinSkinId,
            string topButtonMaxSkinId, string topButtonSkinId, string topButtonMinSkinId)
        {
            return factory.CreateSlideButtonContainer(buttonMaxSkinId, buttonSkinId, topButtonMaxSkinId, topButtonSkinId);
        }
    }
}
