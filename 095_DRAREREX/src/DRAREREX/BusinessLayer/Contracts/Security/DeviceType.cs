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
        Plugin,
        /// <summary>
        /// The older generation's archive-types container entry (111 SamePermissionController skips it); the current role
        /// descriptors keep archives in their own ArchiveEntitiesTypeDescriptor, so no entity has this type.
        /// </summary>
        ArchiveEntitiesTypes
    }
}
