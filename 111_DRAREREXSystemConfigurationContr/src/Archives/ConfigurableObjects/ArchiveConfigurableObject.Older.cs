namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
    /// <summary>
    /// The archive's volumes read again after the host's disks changed (the older disk-utility launcher,
    /// ExternalUtilityLauncher): the volume states are polled anew, which reads them at once.
    /// </summary>
    public partial class ArchiveConfigurableObject : IFileSystemDependentObject
    {
        public void UpdateFileSystemDependentProperties(bool forceUpdate)
        {
            SuspendVolumeStatesUpdate();
            ResumeVolumeStatesUpdate();
        }
    }
}
