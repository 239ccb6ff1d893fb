#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys 053's older export page (ExportSettingsEditor) reads that no other part of this class declared.
    public partial class StringResources {
        public static string ExportSettingsEditor_SnapshotExportGroupBox {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_SnapshotExportGroupBox", _resourceCulture);
            }
        }

        public static string ExportSettingsEditor_AdditionalExportSettings {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_AdditionalExportSettings", _resourceCulture);
            }
        }

        public static string ExportSettingsEditor_ExportTitles {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_ExportTitles", _resourceCulture);
            }
        }

        public static string ExportSettingsEditor_VideoRecording {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_VideoRecording", _resourceCulture);
            }
        }

        public static string ExportSettingsEdito_ExportFormat {
            get {
                return ResourceManager.GetString("ExportSettingsEdito_ExportFormat", _resourceCulture);
            }
        }

        public static string ExportAgentTypeDescriptor_FilterDescription {
            get {
                return ResourceManager.GetString("ExportAgentTypeDescriptor_FilterDescription", _resourceCulture);
            }
        }
    }
}
