using System.Windows.Forms.VisualStyles;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
    /// <summary>
    /// The older one-skin call shape of <see cref="IGraphicControlsFactory.CreateSlideButtonContainer"/>.
    /// </summary>
    public static class GraphicControlsFactorySlideButtonExtensions
    {
        /// <summary>
        /// A slide button container drawn with the one skin on every button, aligned as given.
        /// </summary>
        public static ISlideButtonContainer CreateSlideButtonContainer(this IGraphicControlsFactory factory, string skinId, VerticalAlignment alignment)
        {
            ISlideButtonContainer container = factory.CreateSlideButtonContainer(skinId, skinId, skinId, skinId);
            container.Alignment = alignment;
            return container;
        }
    }
}
