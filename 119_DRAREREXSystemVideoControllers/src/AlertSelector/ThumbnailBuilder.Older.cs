using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Controllers.AlertSelector
{
    /// <summary>
    /// The older alert selectors' builder (119 AlertSelectorController, BaseAlertPanelController): they hand it their
    /// view's detector image keys and hand them again when the view's skin is applied. The frame renderer comes from
    /// the controls factory, so their renderer factory is not needed.
    /// </summary>
    public partial class ThumbnailBuilder
    {
        private DetectorTypeImageKeys _detectorImageKeys;

        public ThumbnailBuilder(IUIControlsFactory controlsFactory, IVideoRendererFactory videoRendererFactory, DetectorTypeImageKeys detectorImageKeys)
            : this(controlsFactory, detectorImageKeys)
        {
        }

        public ThumbnailBuilder(IUIControlsFactory controlsFactory, DetectorTypeImageKeys detectorImageKeys)
            : this(controlsFactory)
        {
            _detectorImageKeys = detectorImageKeys;
        }

        public void ApplyStyle(DetectorTypeImageKeys detectorImageKeys)
        {
            _detectorImageKeys = detectorImageKeys;
        }
    }
}
