namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// The older export page's members (111 ExportSettingsConfigurableObject): the older per-user export settings
    /// and the export watermark, saved on their own.
    /// </summary>
    public partial interface IConfigurationManager
    {
        IExportUserSettings ExportSettings { get; }
        IWatermarkSettings WatermarkSettings { get; }

        void SaveWatermarkSettings(IWatermarkSettings watermarkSettings);
    }
}
