using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;

namespace DRAREREX.BusinessLayer.Configuration
{
    /// <summary>
    /// The older export page's members: the older export settings (ExportUserSetting) and the export watermark,
    /// kept in its own node like the PTZ settings.
    /// </summary>
    public partial class ConfigurationManager
    {
        private const string WATERMARK_SETTINGS = "watermark.settings";

        private IExportUserSettings _exportSettings;
        private IWatermarkSettings _watermarkSettings;

        public IExportUserSettings ExportSettings => _exportSettings ?? (_exportSettings = new ExportUserSetting(this));

        public IWatermarkSettings WatermarkSettings => _watermarkSettings ??
            (_watermarkSettings = GetNodeValue<IWatermarkSettings>(WATERMARK_SETTINGS, null) ?? new WatermarkSettings());

        public void SaveWatermarkSettings(IWatermarkSettings watermarkSettings)
        {
            _watermarkSettings = watermarkSettings;
            SaveNodeValue(WATERMARK_SETTINGS, null, watermarkSettings);
        }
    }
}
