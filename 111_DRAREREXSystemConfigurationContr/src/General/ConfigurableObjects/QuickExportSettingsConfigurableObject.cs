/*
 * Binds a quick export settings object to a QuickExportSettingsEditor in both directions. Editor
 * PropertyChanged events copy the named value onto the business object and mark the object
 * Changed. updateEditor pushes business values into the editor with the handler detached, so a
 * refresh does not count as an edit. Save and cancel call the settings object's own Save and
 * CancelChanges, then reset the status to Unchanged. The editor exists only after CreateEditor, so
 * earlier refreshes return early.
 */
using Norvivio.Bl.Mmexport;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    public class QuickExportSettingsConfigurableObject : BaseGeneralSettingsConfigurableObject<IQuickExportSettings>
    {
        #region Private members

        private readonly List<ExportFormat> _outputFormatList;
        /// <summary>
        /// Null until CreateEditor runs; updateEditor checks for this.
        /// </summary>
        private QuickExportSettingsEditor _editor;

        #endregion


        #region Constructors

        private QuickExportSettingsConfigurableObject(IQuickExportSettings exportSettings, IConfigurationManager configurationManager)
            : base(exportSettings, StringResources.QuickExportSettingsEditor_Caption, DisplayableObjectType.QuickExportSettingsConfigurableObject, configurationManager)
        {
            _outputFormatList = new List<ExportFormat> { ExportFormat.JPG, ExportFormat.PDF };
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Unlike the journal and UI options objects, this uses the passed settings object directly
        /// rather than a Clone from the manager.
        /// </summary>
        public static QuickExportSettingsConfigurableObject Create(IQuickExportSettings exportSettings, IConfigurationManager configurationManager)
        {
            return new QuickExportSettingsConfigurableObject(exportSettings, configurationManager);
        }

        public override async Task SaveChanges()
        {
            BusinessObject.Save();
            EditingStatus = EditingStatus.Unchanged;
        }

        public override void CancelChanges()
        {
            // Order matters: the settings roll back first, the business object is refreshed, and
            // the editor is then repopulated from the result.
            BusinessObject.CancelChanges();
            UpdateBusinessObject();
            updateEditor();

            EditingStatus = EditingStatus.Unchanged;
        }

        public override void Dispose()
        {
            if (_editor != null)
            {
                // Unhooks the handler that CreateEditor attached before the base disposal runs.
                _editor.PropertyChanged -= editor_PropertyChanged;
            }

            base.Dispose();
        }

        #endregion


        #region Protected members

        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            _editor = new QuickExportSettingsEditor();
            _editor.PropertyChanged += editor_PropertyChanged;

            return _editor;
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

            // The setters below may raise PropertyChanged. With the handler detached, they neither
            // copy back nor flip the status to Changed.
            _editor.PropertyChanged -= editor_PropertyChanged;

            _editor.SetExportFormat(BusinessObject.OutputFormat);
            _editor.TextFont = BusinessObject.TextFont;
            _editor.TextColor = BusinessObject.TextColor;
            // The subtitle value is passed to the editor wrapped in a new SubtitleInfo.
            _editor.SubtitleCast = new SubtitleInfo(BusinessObject.SubtitleCast);

            _editor.PropertyChanged += editor_PropertyChanged;
        }

        protected override void OnConfigurationChanged(ConfigurationSettingsGroup group)
        {
            // Unlike the other settings objects, this refreshes the editor from BusinessObject
            // even while EditingStatus is Changed.
            if (group == ConfigurationSettingsGroup.ExportSettings)
            {
                updateEditor();
            }
        }

        private void editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Each case copies only the property that was raised. For example, a TextColor
                // event updates only BusinessObject.TextColor.
                case nameof(QuickExportSettingsEditor.OutputFormat):
                    BusinessObject.OutputFormat = _editor.OutputFormat;
                    break;
                case nameof(QuickExportSettingsEditor.TextFont):
                    BusinessObject.TextFont = _editor.TextFont;
                    break;
                case nameof(QuickExportSettingsEditor.TextColor):
                    BusinessObject.TextColor = _editor.TextColor;
                    break;
                case nameof(QuickExportSettingsEditor.SubtitleCast):
                    BusinessObject.SubtitleCast = _editor.SubtitleCast;
                    break;
                default:
                    // Unrecognised property names copy nothing but still fall through to mark the
                    // object Changed.
                    break;
            }

            EditingStatus = EditingStatus.Changed;
        }

        #endregion
    }
}
