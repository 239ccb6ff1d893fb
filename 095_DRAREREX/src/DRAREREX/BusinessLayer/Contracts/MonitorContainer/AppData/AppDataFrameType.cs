/*
 * Tells whether an app-data frame is a key frame or a differential one.
 */
namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    public enum AppDataFrameType
    {
        KeyFrame,
        Differential
    }
}
