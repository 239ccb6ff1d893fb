/*
 * Builds an AutoLayoutPanel by asking the factory for an image box, a label and a simple button,
 * each with a fixed skin id. These, a new renderer and the factory's layer factory go to the panel
 * constructor. Every Build call creates a new panel with new children.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AutoLayoutPanel;
using DRAREREX.Framework.UI.Contracts.Factories;
using IAutoLayoutPanel = DRAREREX.Framework.UI.Contracts.GraphicControls.AutoLayoutPanel.IAutoLayoutPanel;

namespace DRAREREX.Framework.UI.GraphicControls.AutoLayoutPanel
{
    public class AutoLayoutPanelBuilder
    {
        /// <summary>
        /// Skin ids handed to the factory for each child and to the panel itself.
        /// </summary>
        public const string LEFT_ICON_SKIN_ID = "{EE63A339-8C45-4B02-85F1-F497243108C8}";
        public const string LABEL_SKIN_ID = "{ADF069CF-331F-44B0-86BA-5D23B66F7939}";
        public const string PANEL_SKIN_ID = "{897FC5A1-8B05-4548-924C-3759D909FD8D}";
        public const string CLOSE_PANEL_BUTTON_SKIN_ID = "{6A18154F-111D-4C3F-9484-8D27CC7DDA4D}";

        private readonly IGraphicControlsFactory _factory;

        public AutoLayoutPanelBuilder(IGraphicControlsFactory factory)
        {
            _factory = Guard.ArgumentNotNull(factory, "factory");
        }

        public IAutoLayoutPanel Build()
        {
            var leftIcon = _factory.CreateImageBox(LEFT_ICON_SKIN_ID);
            var saveInfoLabel = _factory.CreateLabel(LABEL_SKIN_ID);
            var closePanel = _factory.CreateSimpleButton(CLOSE_PANEL_BUTTON_SKIN_ID);

            // The renderer is created per panel, while the layer factory comes from the shared
            // factory.
            return new AutoLayoutPanel(PANEL_SKIN_ID, _factory.CreateGraphicControlRenderer(), _factory.LayerFactory, leftIcon, saveInfoLabel, closePanel);
        }
    }
}
