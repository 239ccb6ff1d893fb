/*
 * Binds the user's export settings and the shared watermark settings to a general-settings editor.
 * The constructor fixes which video and snapshot formats are offered. Once the editor exists,
 * updateEditor copies the stored values into it, and editor_PropertyChanged copies export edits
 * back into the business object. SaveChanges persists the export settings and then the watermark
 * values read from the editor. CancelChanges reverts and refreshes the editor, and a change to the
 * export settings group from elsewhere also refreshes it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using garvito.ngp.BusinessLayer.ExportSettings;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    public class ExportSettingsConfigurableObject : BaseGeneralSettingsConfigurableObject<IExportUserSettings>
    {
        /// <summary>
        /// Video formats offered in the editor, built once in the constructor after platform and
        /// OEM filtering.
        /// </summary>
        private readonly List<ExportFormat> _videoFormatList;
        private readonly List<ExportFormat> _snapshotFormatList;
        private ExportSettingsEditor _editor;
        private readonly IUIControlsFactory _controlFactory;

        /// <summary>
        /// Protected; instances come from Create, which passes the manager's export settings as the
        /// business object.
        /// </summary>
        protected ExportSettingsConfigurableObject(IExportUserSettings exportSettings, IUIControlsFactory controlFactory, IConfigurationManager configurationManager)
            : base(exportSettings, StringResources.ExportSettingsEditor_Caption, DisplayableObjectType.GeneralConfigurationExportSettings, configurationManager)
        {
            _videoFormatList = new List<ExportFormat>
                                   {
                                       ExportFormat.Create(EOutputFormat.AVI),
                                       ExportFormat.Create(EOutputFormat.Native),
                                       ExportFormat.Create(EOutputFormat.MKV)
                                   };

            // MP4 video format is not supported for unix
            if (!PortabilityUtils.IsRunUnderUnix)
                _videoFormatList.Add(ExportFormat.Create(EOutputFormat.Mp4));

            // Runs after Mp4 is added, so an OEM list can hide Mp4 too. Formats are matched by
            // their Text.
            _videoFormatList.RemoveAll(format => OemUiTuning.HiddenExportFormats.Contains(format.Text));

            _snapshotFormatList = new List<ExportFormat>
                                      {
                                          ExportFormat.Create(EOutputFormat.JPEG),
                                          ExportFormat.Create(EOutputFormat.BMP)
                                      };

            // The same OEM filtering applies to snapshots; if every format is hidden, the list
            // ends up empty.
            _snapshotFormatList.RemoveAll(format => OemUiTuning.HiddenExportFormats.Contains(format.Text));

            _controlFactory = controlFactory;
        }

        protected override void OnEditorCreated()
        {
            updateEditor();
        }

        private void updateEditor()
        {
            // Before CreateEditor runs there is nothing to fill; OnEditorCreated calls this again
            // once the editor exists.
            if (_editor == null)
                return;
            // The handler is detached while values are pushed in, so filling the editor does not
            // copy them straight back and mark the object Changed. It is reattached at the end.
            _editor.PropertyChanged -= editor_PropertyChanged;
            _editor.SetExportFormatData(_videoFormatList, ExportFormat.Create(BusinessObject.VideoFormat),
                                        _snapshotFormatList, ExportFormat.Create(BusinessObject.SnapshotFormat));
            _editor.FileSize = BusinessObject.VideoFileSizeInMB;
            // The two frame frequency enums are converted by their numeric value, both here and in
            // editor_PropertyChanged.
            _editor.FrameRate = (Norvivio.Bl.Mmexport.EFrameFrequency)BusinessObject.FrameFrequency;
            _editor.Fps = BusinessObject.Fps;
            _editor.Speed = BusinessObject.Speed;
            _editor.AVICodec = BusinessObject.AVICodec;
            _editor.PathToPDFImage = BusinessObject.PDFBackgroundImagePath;
            _editor.PDFCommentPosition = BusinessObject.PDFCommentPosition;
            _editor.PDFTimestampPosition = BusinessObject.PDFTimestampPosition;
            _editor.PDFSnapshotPosition = BusinessObject.PDFSnapshotPosition;
            _editor.PDFTextFont = BusinessObject.PDFTextFont;
            _editor.PDFTextColor = BusinessObject.PDFTextColor;
            _editor.PDFLayout = BusinessObject.PDFLayout;
            // Watermark values come from the manager's shared watermark settings, not the business
            // object. Each refresh therefore also discards unsaved watermark edits in the editor.
            _editor.WatermarkPath = ConfigurationManager.WatermarkSettings.ExportWatermarkPath;

            _editor.WatermarkOpacity = ConfigurationManager.WatermarkSettings.ExportWatermarkOpacity;
            _editor.WatermarkBorderBottom = ConfigurationManager.WatermarkSettings.ExportWatermarkBorderBottom;
            _editor.WatermarkBorderLeft = ConfigurationManager.WatermarkSettings.ExportWatermarkBorderLeft;
            _editor.WatermarkBorderRight = ConfigurationManager.WatermarkSettings.ExportWatermarkBorderRight;
            _editor.WatermarkBorderTop = ConfigurationManager.WatermarkSettings.ExportWatermarkBorderTop;

            _editor.PropertyChanged += editor_PropertyChanged;
        }

        public static ExportSettingsConfigurableObject Create(IConfigurationManager configurationManager, IUIControlsFactory controlFactory)
        {
            return new ExportSettingsConfigurableObject(configurationManager.ExportSettings, controlFactory, configurationManager);
        }

        /// <summary>
        /// Saves both the export settings and the watermark settings. The editor's watermark values
        /// reach the shared watermark settings only here, so a cancel leaves them as saved.
        /// </summary>
        public async override Task SaveChanges()
        {
            // Export settings are saved before the watermark fields are copied. This method reads
            // _editor directly, so it expects the editor to have been created.
            ConfigurationManager.ExportSettings.Save();
            ConfigurationManager.WatermarkSettings.ExportWatermarkPath = _editor.WatermarkPath;
            ConfigurationManager.WatermarkSettings.ExportWatermarkOpacity = _editor.WatermarkOpacity;
            ConfigurationManager.WatermarkSettings.ExportWatermarkBorderBottom = _editor.WatermarkBorderBottom;
            ConfigurationManager.WatermarkSettings.ExportWatermarkBorderLeft = _editor.WatermarkBorderLeft;
            ConfigurationManager.WatermarkSettings.ExportWatermarkBorderRight = _editor.WatermarkBorderRight;
            ConfigurationManager.WatermarkSettings.ExportWatermarkBorderTop = _editor.WatermarkBorderTop;
            ConfigurationManager.SaveWatermarkSettings(ConfigurationManager.WatermarkSettings);
            EditingStatus = EditingStatus.Unchanged;
        }

        public override void CancelChanges()
        {
            // The settings are reverted first; the reverted object is then rebound and pushed into
            // the editor. That also resets the editor's watermark fields from the saved watermark
            // settings.
            ConfigurationManager.ExportSettings.CancelChanges();
            UpdateBusinessObject(ConfigurationManager.ExportSettings);
            updateEditor();
            EditingStatus = EditingStatus.Unchanged;
        }

        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            _editor = new ExportSettingsEditor(_controlFactory);
            // The handler is attached here and again by updateEditor after its detach. Detaching
            // before each reattach keeps a single subscription.
            _editor.PropertyChanged += editor_PropertyChanged;
            return _editor;
        }

        public override void Dispose()
        {
            // Detaching stops the editor from holding and calling this object's handler. The step
            // is skipped when no editor was created.
            if (_editor != null)
                _editor.PropertyChanged -= editor_PropertyChanged;

            base.Dispose();
        }

        protected override void OnConfigurationChanged(DRAREREX.BusinessLayer.Contracts.Configuration.ConfigurationSettingsGroup group)
        {
            // Changes to other settings groups are ignored. A change to the export settings
            // refreshes the editor without marking the object Changed.
            if (group != ConfigurationSettingsGroup.ExportSettings)
                return;

            updateEditor();
        }

        /// <summary>
        /// Every change copies all export fields of the editor back, not just the changed one, and
        /// marks the object Changed; the watermark fields are copied on save.
        /// </summary>
        private void editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Requires a selected video format in the editor; its Format value is what gets
            // stored.
            BusinessObject.VideoFormat = _editor.SelectedVideoFormat.Format;
            BusinessObject.VideoFileSizeInMB = _editor.FileSize;
            BusinessObject.FrameFrequency = (EFrameFrequency)_editor.FrameRate;
            BusinessObject.Fps = _editor.Fps;
            BusinessObject.Speed = _editor.Speed;
            BusinessObject.AVICodec = _editor.AVICodec;
            BusinessObject.PDFBackgroundImagePath = _editor.PathToPDFImage;
            BusinessObject.PDFCommentPosition = _editor.PDFCommentPosition;
            BusinessObject.PDFTimestampPosition = _editor.PDFTimestampPosition;
            BusinessObject.PDFSnapshotPosition = _editor.PDFSnapshotPosition;
            BusinessObject.PDFTextFont = _editor.PDFTextFont;
            BusinessObject.PDFTextColor = _editor.PDFTextColor;
            BusinessObject.PDFLayout = _editor.PDFLayout;

            // Only SaveChanges or CancelChanges set the status back to Unchanged.
            EditingStatus = EditingStatus.Changed;
        }
    }
}
