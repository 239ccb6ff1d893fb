namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    /// <summary>
    /// Defines settings of the export from live video.
    /// </summary>
    public interface ILiveExportSettings : IBaseExportSettings
    {
    }
}
