/*
 * Assembles the import and export panels shown during archive operations from controls obtained
 * through one graphic-controls factory. Each build call asks the factory for controls keyed by the
 * skin-id constants below, sets their localized captions and tooltips, and hands the result to a
 * panel. BuildImport passes twelve arguments positionally to ImportPanel, and BuildExport returns
 * an ExportPanel made from the export panel skin id and the factory. Every call creates new
 * controls, so two panels from the same builder never share a button.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.Export
{
    /// <summary>
    /// Holds no state beyond the factory, so one builder can produce any number of panels.
    /// </summary>
    public class ArchiveExportPanelBuilder
    {
        #region consts

        /// <summary>
        /// Skin ids are opaque keys handed to the factory's Create methods. The import panel reuses
        /// the export ones for its icon, labels, cancel, navigation and close controls, so
        /// restyling one of those skins changes both panels.
        /// </summary>
        public const string LEFT_ICON_SKIN_ID="{fefca360-c961-436a-af50-08fc56941f66}";
        public const string EXPORT_INFO_LABEL_SKIN_ID="{51c6c1a2-0754-40d3-a305-7c7c2be5cd14}";
        public const string MESSSAGE_COUNT_LABEL_SKIN_ID = "{4c5c0a6f-06bf-4d88-8b51-790d7ce46912}";
        public const string CANCEL_EXPORT_BUTTON_SKIN_ID="{53e796fc-fcc6-4e19-8652-8115de881225}";
        public const string CLOSE_BUTTON_SKIN_ID="{55b402c7-fb53-448b-858c-d66719561c46}";
        public const string OPEN_FOLDER_BUTTON_SKIN_ID="{b58883bb-c2d1-47eb-a463-0e0aa4c4fe44}";
        public const string PREVIOUS_MESSAGE_BUTTON_SKIN_ID="{d121218b-3d40-47b7-a75f-a4056a569aea}";
        public const string NEXT_MESSAGE_BUTTON_SKIN_ID="{a5d49172-66de-431f-81db-3ccbd34ca4fd}";
        public const string EXPORT_PANEL_SKIN_ID="{c076722a-5872-49f5-8734-5cdc7acaddb0}";
        public const string IMPORT_PANEL_SKIN_ID = "{B232862B-F6CC-498B-9B18-758F2EAE6BC6}";
        public const string CLOSE_ALL_FINISHED_MESSAGE_BUTTON_SKIN_ID="{26695b63-5ade-4316-a0c3-194ed6e25014}";

        #endregion consts

        #region fields

        /// <summary>
        /// Set once in the constructor and read by both build methods; for ImportPanel it also
        /// supplies the renderer and the layer factory.
        /// </summary>
        private IGraphicControlsFactory _factory;

        #endregion fields

        public ArchiveExportPanelBuilder(IGraphicControlsFactory factory)
        {
            // The value returned by ArgumentNotNull is what gets stored, so later calls go through
            // whatever that helper returns for the factory.
            _factory = factory.ArgumentNotNull("factory");
        }

        #region build

        /// <summary>
        /// Builds a new export panel on each call, skinned with EXPORT_PANEL_SKIN_ID and drawing on
        /// the same factory as this builder.
        /// </summary>
        public IExportPanel BuildExport()
        {
            IImageBox leftIcon = _factory.CreateImageBox(LEFT_ICON_SKIN_ID);
            ICompositeBackgroundButton exportInfoButton = _factory.CreateCompositeBackgroundButton(OPEN_FOLDER_BUTTON_SKIN_ID);
            ((ISimpleButton)exportInfoButton).Text = "00:00:00 " + StringResources.ExportPanel_StopExportButton + "...";
            exportInfoButton.ToolTipInfo.Title = StringResources.ExportPanel_StopExportButton_ToolTip;
            

            ICompositeBackgroundButton cancelExportButton = _factory.CreateCompositeBackgroundButton(CANCEL_EXPORT_BUTTON_SKIN_ID);
            ((ISimpleButton)cancelExportButton).Text = StringResources.ExportPanel_CancelExportButton;
            cancelExportButton.ToolTipInfo.Title = StringResources.ExportPanel_CancelExportButton_ToolTip;

            ICompositeBackgroundButton openFolderButton = _factory.CreateCompositeBackgroundButton(OPEN_FOLDER_BUTTON_SKIN_ID);
            ((ISimpleButton)openFolderButton).Text = StringResources.ExportPanel_OpenFolderButton;
            openFolderButton.ToolTipInfo.Title = StringResources.ExportPanel_OpenFolderButton_ToolTip;

            ISimpleButton closeArchiveMessageButton = _factory.CreateSimpleButton(CLOSE_BUTTON_SKIN_ID);
            closeArchiveMessageButton.ToolTipInfo.Title = StringResources.ExportPanel_CloseMessageButton_ToolTip;

            ISimpleButton nextArchiveMessage = _factory.CreateSimpleButton(NEXT_MESSAGE_BUTTON_SKIN_ID);
            nextArchiveMessage.ToolTipInfo.Title = StringResources.ExportPanel_NextMessageButton_ToolTip;

            ISimpleButton previuosArchiveMessage = _factory.CreateSimpleButton(PREVIOUS_MESSAGE_BUTTON_SKIN_ID);
            previuosArchiveMessage.ToolTipInfo.Title = StringResources.ExportPanel_PreviuosMessageButton_ToolTip;

            ISimpleButton closeAllArchiveMessageButton = _factory.CreateSimpleButton(CLOSE_ALL_FINISHED_MESSAGE_BUTTON_SKIN_ID);
            closeAllArchiveMessageButton.ToolTipInfo.Title = StringResources.ExportPanel_CloseAllMessagesButton_ToolTip;

            ILabel exportInfoLabel = _factory.CreateLabel(EXPORT_INFO_LABEL_SKIN_ID,true);
            ILabel messageCountLabel = _factory.CreateLabel(MESSSAGE_COUNT_LABEL_SKIN_ID, true);

            // Arguments are positional and must match the ExportPanel constructor order; swapping
            // two same-typed buttons would compile but wire the wrong controls.
            // The current ExportPanel makes its own parts (older call shape mapped here).
            return new ExportPanel(EXPORT_PANEL_SKIN_ID, _factory);
        }

        /// <summary>
        /// Each call creates new controls and asks the factory for a new renderer, so separately
        /// built import panels do not share buttons or labels.
        /// </summary>
        public IImportPanel BuildImport()
        {
            IImageBox leftIcon = _factory.CreateImageBox(LEFT_ICON_SKIN_ID);

            // The cancel button reuses the export cancel skin, caption and tooltip. Its Text is
            // set through an ISimpleButton cast, which throws InvalidCastException if the
            // factory's composite button does not implement that interface.
            ICompositeBackgroundButton cancelImportButton = _factory.CreateCompositeBackgroundButton(CANCEL_EXPORT_BUTTON_SKIN_ID);
            ((ISimpleButton)cancelImportButton).Text = StringResources.ExportPanel_CancelExportButton;
            cancelImportButton.ToolTipInfo.Title = StringResources.ExportPanel_CancelExportButton_ToolTip;

            // The done button borrows the open-folder skin but shows the localized Ok text as both
            // caption and tooltip. ImportPanel shows it only after the import finishes and routes
            // its click into CloseMessage.
            ICompositeBackgroundButton doneButton = _factory.CreateCompositeBackgroundButton(OPEN_FOLDER_BUTTON_SKIN_ID);
            ((ISimpleButton)doneButton).Text = StringResources.Global_Ok;
            doneButton.ToolTipInfo.Title = StringResources.Global_Ok;

            ISimpleButton closeMessage = _factory.CreateSimpleButton(CLOSE_BUTTON_SKIN_ID);
            closeMessage.ToolTipInfo.Title = StringResources.ExportPanel_CloseMessageButton_ToolTip;

            ISimpleButton nextInfo = _factory.CreateSimpleButton(NEXT_MESSAGE_BUTTON_SKIN_ID);
            nextInfo.ToolTipInfo.Title = StringResources.ExportPanel_NextMessageButton_ToolTip;

            ISimpleButton previuosInfo = _factory.CreateSimpleButton(PREVIOUS_MESSAGE_BUTTON_SKIN_ID);
            previuosInfo.ToolTipInfo.Title = StringResources.ExportPanel_PreviuosMessageButton_ToolTip;

            ISimpleButton closeAllMessage = _factory.CreateSimpleButton(CLOSE_ALL_FINISHED_MESSAGE_BUTTON_SKIN_ID);
            closeAllMessage.ToolTipInfo.Title = StringResources.ExportPanel_CloseAllMessagesButton_ToolTip;

            // The first label shows the Info text, and the second shows the "n/m (p%)" summary
            // written by SetGeneralInformation.
            ILabel exportInfoLabel = _factory.CreateLabel(EXPORT_INFO_LABEL_SKIN_ID, true);
            ILabel messageCountLabel = _factory.CreateLabel(MESSSAGE_COUNT_LABEL_SKIN_ID, true);

            // Argument order must match the ImportPanel constructor: icon, info label, count
            // label, cancel, previous, next, done, close, close-all. Swapping two buttons of the
            // same type would still compile but attach events and layout to the wrong control.
            return new ImportPanel(IMPORT_PANEL_SKIN_ID, _factory.CreateGraphicControlRenderer(), _factory.LayerFactory,
                leftIcon, exportInfoLabel, messageCountLabel, cancelImportButton, previuosInfo, nextInfo,
                doneButton, closeMessage, closeAllMessage);
        }

        #endregion build
    }
}
