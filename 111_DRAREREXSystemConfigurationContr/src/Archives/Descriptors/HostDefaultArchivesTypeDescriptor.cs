using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    /// <summary>
    /// The older host summary that the archives tab's older host node edits (the built HostSummaryInfoTypeDescriptor
    /// is made from the node's unit): one CameraDefaultArchiveDescriptor for each camera of the host, offering the
    /// host's archives.
    /// </summary>
    public sealed class HostDefaultArchivesTypeDescriptor : BaseObjectDescriptor
    {
        private readonly IHost _host;
        private List<CameraDefaultArchiveDescriptor> _cameraDefaultArchives;

        public HostDefaultArchivesTypeDescriptor(IHost host)
            : base(false, host)
        {
            _host = Guard.ArgumentNotNull(host, "host");
            _cameraDefaultArchives = createCameraDefaultArchives();
        }

        public IEnumerable<ICameraDefaultArchiveDescriptor> CameraDefaultArchives
        {
            get { return _cameraDefaultArchives; }
        }

        /// <summary>
        /// Reads the cameras' saved default archives again, dropping the choices not applied.
        /// </summary>
        public new void Update()
        {
            disposeCameraDefaultArchives();
            _cameraDefaultArchives = createCameraDefaultArchives();
        }

        public override void Dispose()
        {
            disposeCameraDefaultArchives();
            base.Dispose();
        }

        private List<CameraDefaultArchiveDescriptor> createCameraDefaultArchives()
        {
            var businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            var archives = _host.Archives.ToArray();
            return _host.Cameras
                .Select(camera => businessLayerProvider.GetCameraAdapter(camera.Name))
                .Where(cameraAdapter => cameraAdapter != null)
                .Select(cameraAdapter => new CameraDefaultArchiveDescriptor(this, cameraAdapter, archives))
                .ToList();
        }

        private void disposeCameraDefaultArchives()
        {
            foreach (var descriptor in _cameraDefaultArchives)
                descriptor.Dispose();
        }
    }
}
