namespace DRAREREX.BusinessLayer.Contracts.Security
{
    /// <summary>
    /// Kind of secured entity; ISecuredEntity.Type carries it.
    /// </summary>
    public enum DeviceType
    {
        Camera,
        Microphone,
        Telemetry,
        Host,
        Videowall,
        Archive,
        Domain,
        Acfa,
        Folder,
        Macro,
        Plugin
    }
}
