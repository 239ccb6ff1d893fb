namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
    using DRAREREX.BusinessLayer.Utility;

    /// <summary>
    /// The template's grid made again after the host's disks changed (the older disk-utility launcher,
    /// ExternalUtilityLauncher), as the host node does: the host's disks and files are read again first.
    /// </summary>
    public partial class ArchiveTemplateConfigurableObject : IFileSystemDependentObject
    {
        public void UpdateFileSystemDependentProperties(bool forceUpdate)
        {
            BusinessObject.FileSystem.UpdateChildFiles();
            BusinessObject.FileSystem.UpdateChildFolders();
            Descriptor.Update(Descriptor.WrappedObject);
        }
    }
}
