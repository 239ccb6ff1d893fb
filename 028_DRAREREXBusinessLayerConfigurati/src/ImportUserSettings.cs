/*
 * Gives the user an editable copy of the video import directory. The constructor and CancelChanges
 * copy it from the ConfigurationStorage instance obtained from the service locator. Save writes it
 * back and saves the storage, so edits stay on this object until Save is called.
 */
using System.ComponentModel;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;


namespace DRAREREX.BusinessLayer.Configuration
{
    public class ImportUserSettings : IImportUserSettings
    {
        public ImportUserSettings()
        {
            _configurationStorage = ServiceLocator.GetInstance<ConfigurationStorage>();

            refresh();
        }

        [DisplayName("ExportSettingsEditor_VideoExportGroupBox")]
        public string PathToDirectoryOfImportingVideo { get; set; }

        public void Save()
        {
            _configurationStorage.PathToDirectoryOfImportingVideo = PathToDirectoryOfImportingVideo;

            _configurationStorage.Save();
        }

        public void CancelChanges()
        {
            refresh();
        }

        private void refresh()
        {
            PathToDirectoryOfImportingVideo = _configurationStorage.PathToDirectoryOfImportingVideo;
        }

        private readonly ConfigurationStorage _configurationStorage;
    }
}
