/*
 * Edits the common PDF and watermark export settings held by the configuration manager. When the
 * editor is created it is filled from the manager's current settings, and any property change in
 * it marks the object Changed. Saving copies every editor field back into the manager's settings,
 * reloads the background and watermark data from their paths, and persists them. Cancelling, or an
 * outside change to the export settings group, refills the editor from the manager.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    /// <summary>
    /// Provides options to change common export settings.
    /// </summary>
    public class CommonExportSettingsConfigurableObject : BaseGeneralSettingsConfigurableObject<ICommonExportSettings>
    {
        #region Private fields

        /// <summary>
        /// Null until CreateEditor runs. updateEditor tolerates that, but updateSettings, and so
        /// SaveChanges, need the editor to exist.
        /// </summary>
        private CommonExportSettingsEditor _editor;

        #endregion

        #region Constructor

        public static CommonExportSettingsConfigurableObject Create(IConfigurationManager configurationManager)
        {
            // The manager's own export settings become the business object; updateSettings writes
            // straight onto that same manager property.
            return new CommonExportSettingsConfigurableObject(configurationManager.CommonExportSettings, configurationManager);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonExportSettingsConfigurableObject"/> class.
        /// </summary>
        /// <param name="exportSettings">The export general settings.</param>
        /// <param name="configurationManager">The manager of the current configuration.</param>
        private CommonExportSettingsConfigurableObject(ICommonExportSettings exportSettings,
            IConfigurationManager configurationManager)
            : base(exportSettings, StringResources.CommonExportSettingsEditor_Caption, DisplayableObjectType.CommonExportSettingsEditor, configurationManager)
        {
        }

        #endregion Constructor

        #region ExportSettingsConfigurableObject implementation

        /// <summary>
        /// Save all changes made in configurable object
        /// </summary>
        public override async Task SaveChanges()
        {
            // Copying from the editor finishes before the settings are persisted and the status is
            // reset.
            await CallHelper.AsyncInvoke(updateSettings, true);

            ConfigurationManager.SaveCommonExportSettings(ConfigurationManager.CommonExportSettings);

            EditingStatus = EditingStatus.Unchanged;
        }

        /// <summary>
        /// Cancels all changes that were made.
        /// </summary>
        public override void CancelChanges()
        {
            // Unsaved edits live only in the editor, because updateSettings runs only on save;
            // refilling the editor from the manager's settings discards them.
            UpdateBusinessObject(ConfigurationManager.CommonExportSettings);
            updateEditor();

            EditingStatus = EditingStatus.Unchanged;
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public override void Dispose()
        {
            if (_editor != null)
            {
                // Removes the handler added in CreateEditor so the editor no longer calls back
                // into this object.
                _editor.PropertyChanged -= editor_PropertyChanged;
            }
            base.Dispose();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Creates the editor.
        /// </summary>
        /// <returns>An instance of <see cref="BaseGeneralSettingsEditor"/> class.</returns>
        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            _editor = new CommonExportSettingsEditor();
            // Subscribed here and again after each refill; updateEditor removes it first, so there
            // is only one subscription at a time.
            _editor.PropertyChanged += editor_PropertyChanged;

            return _editor;
        }

        /// <summary>
        /// Called when [configuration changed].
        /// </summary>
        /// <param name="group">The configuration settings group.</param>
        protected override void OnConfigurationChanged(ConfigurationSettingsGroup group)
        {
            // Changes to other groups are ignored. A refill here overwrites the editor fields but
            // leaves EditingStatus as it was.
            if (group == ConfigurationSettingsGroup.CommonExport)
            {
                updateEditor();
            }
        }

        protected override void OnEditorCreated()
        {
             updateEditor();
        }
        #endregion

        #region Private methods

        private void updateEditor()
        {
            if (_editor == null)
            {
                return;
            }

            // Detached while the fields are set from code, so filling the editor does not mark the
            // object Changed; it is reattached at the end.
            _editor.PropertyChanged -= editor_PropertyChanged;

            _editor.PdfCommentPosition = ConfigurationManager.CommonExportSettings.PdfCommentPosition;
            _editor.PdfTimestampPosition = ConfigurationManager.CommonExportSettings.PdfTimestampPosition;
            _editor.PdfSnapshotPosition = ConfigurationManager.CommonExportSettings.PdfSnapshotPosition;
            _editor.PathToPdfImage = ConfigurationManager.CommonExportSettings.PdfBackgroundPath;
            _editor.PdfLayout = ConfigurationManager.CommonExportSettings.PdfLayout;
            _editor.PdfTextFont = ConfigurationManager.CommonExportSettings.PdfTextFont;
            _editor.PdfFontData = ConfigurationManager.CommonExportSettings.PdfFontData;
            _editor.PdfFontIndex = ConfigurationManager.CommonExportSettings.PdfFontIndex;
            _editor.PdfTextColor = ConfigurationManager.CommonExportSettings.PdfTextColor;
            _editor.WatermarkPath = ConfigurationManager.CommonExportSettings.ExportWatermarkPath;
            _editor.WatermarkOpacity = ConfigurationManager.CommonExportSettings.ExportWatermarkOpacity;
            _editor.WatermarkBorderBottom = ConfigurationManager.CommonExportSettings.ExportWatermarkBorderBottom;
            _editor.WatermarkBorderLeft = ConfigurationManager.CommonExportSettings.ExportWatermarkBorderLeft;
            _editor.WatermarkBorderRight = ConfigurationManager.CommonExportSettings.ExportWatermarkBorderRight;
            _editor.WatermarkBorderTop = ConfigurationManager.CommonExportSettings.ExportWatermarkBorderTop;

            _editor.PropertyChanged += editor_PropertyChanged;
        }

        private void editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change marks the object Changed, even when a value is changed and then
            // set back.
            EditingStatus = EditingStatus.Changed;
        }

        private void updateSettings()
        {
            ConfigurationManager.CommonExportSettings.PdfCommentPosition = _editor.PdfCommentPosition;
            ConfigurationManager.CommonExportSettings.PdfTimestampPosition = _editor.PdfTimestampPosition;
            ConfigurationManager.CommonExportSettings.PdfSnapshotPosition = _editor.PdfSnapshotPosition;
            // The path is assigned before loading, so the background data is read from the newly
            // chosen file.
            ConfigurationManager.CommonExportSettings.PdfBackgroundPath = _editor.PathToPdfImage;
            ConfigurationManager.CommonExportSettings.LoadPdfBackgroundDataFromFile();

            ConfigurationManager.CommonExportSettings.PdfLayout = _editor.PdfLayout;
            ConfigurationManager.CommonExportSettings.PdfTextFont = _editor.PdfTextFont;
            ConfigurationManager.CommonExportSettings.PdfFontData = _editor.PdfFontData;
            ConfigurationManager.CommonExportSettings.PdfFontIndex = _editor.PdfFontIndex;
            ConfigurationManager.CommonExportSettings.PdfTextColor = _editor.PdfTextColor;

            // Same order as the background: the new path is set first, so the watermark data is
            // loaded from it.
            ConfigurationManager.CommonExportSettings.ExportWatermarkPath = _editor.WatermarkPath;
            ConfigurationManager.CommonExportSettings.LoadWatermarkDataFromFile();
            ConfigurationManager.CommonExportSettings.ExportWatermarkOpacity = _editor.WatermarkOpacity;
            ConfigurationManager.CommonExportSettings.ExportWatermarkBorderBottom = _editor.WatermarkBorderBottom;
            ConfigurationManager.CommonExportSettings.ExportWatermarkBorderLeft = _editor.WatermarkBorderLeft;
            ConfigurationManager.CommonExportSettings.ExportWatermarkBorderRight = _editor.WatermarkBorderRight;
            ConfigurationManager.CommonExportSettings.ExportWatermarkBorderTop = _editor.WatermarkBorderTop;
        }

        #endregion Private methods
    }
}
