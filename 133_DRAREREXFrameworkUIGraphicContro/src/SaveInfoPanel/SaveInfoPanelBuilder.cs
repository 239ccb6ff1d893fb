/*
 * Assembles a save-info panel from the injected graphic controls factory. Each Build call creates
 * a new image box, label and close button, each with its own fixed skin id, and gives the close
 * button a localized tooltip title. It then passes them, along with a new renderer and the
 * factory's layer factory, to a SaveInfoPanel under the panel skin id.
 */
namespace DRAREREX.Framework.UI.GraphicControls.SaveInfoPanel
{
    #region Using Directives


    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.SaveInfoPanel;

    using UIResources = LocalizableResources.StringResources;

    #endregion

    public class SaveInfoPanelBuilder
    {
        /// <summary>
        /// Public skin ids that tie each part of the panel to its skin definition.
        /// </summary>
        public const string LEFT_ICON_SKIN_ID = "{F5A03DF9-5C62-4D54-9A7B-8D0D45F9C003}";
        public const string SAVE_INFO_LABEL_SKIN_ID = "{91E8F1B8-B67B-4387-AB05-994B61EFC03B}";
        public const string SAVE_INFO_PANEL_SKIN_ID = "{16CADB6D-6E09-43DC-A7C7-F3A718B3BCED}";
        public const string CLOSE_PANEL_BUTTON_SKIN_ID = "{1CDF563E-C9E6-46DA-8086-4BA374FD003A}";

        private readonly IGraphicControlsFactory _factory;

        public SaveInfoPanelBuilder(IGraphicControlsFactory factory)
        {
            // The result of the guard is assigned directly, so a null factory fails at
            // construction rather than in Build.
            _factory = Guard.ArgumentNotNull(factory, nameof(factory));
        }

        public ISaveInfoPanel Build()
        {
            var leftIcon = _factory.CreateImageBox(LEFT_ICON_SKIN_ID);
            var infoLabel = _factory.CreateLabel(SAVE_INFO_LABEL_SKIN_ID);
            var closeButton = _factory.CreateSimpleButton(CLOSE_PANEL_BUTTON_SKIN_ID);
            closeButton.ToolTipInfo.Title = UIResources.SaveInfoPanel_CloseButton_ToolTip;

            return new SaveInfoPanel(SAVE_INFO_PANEL_SKIN_ID, _factory.CreateGraphicControlRenderer(), _factory.LayerFactory,
                leftIcon, infoLabel, closeButton);
        }
    }
}
