/*
 * Pairs an archive with a flag telling whether it is bound, as listed by the camera
 * default-archive descriptor.
 */
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class CameraArchiveLink
    {
        public bool IsBound { get; set; }
        public IArchive Archive { get; set; }
    }
}
