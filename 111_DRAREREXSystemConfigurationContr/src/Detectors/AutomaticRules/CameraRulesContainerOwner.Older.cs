using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
    /// <summary>
    /// The older form (the older detectors tab's DetectorsConfigurationController): the rules of one detector or sensor
    /// of a camera, whose parent and host are the camera's.
    /// </summary>
    public partial class CameraRulesContainerOwner
    {
        private readonly ICamera _camera;

        public CameraRulesContainerOwner(ICamera camera, RulesContainer rulesContainer)
            : base(new[] { rulesContainer.GetAutomaticRules() })
        {
            _camera = camera;
            RulesContainer = rulesContainer;
        }

        public override IFriendlyNamedComponent Parent => _camera ?? base.Parent;

        public override IHost GetOwnerHost()
        {
            return _camera != null ? _camera.Host : base.GetOwnerHost();
        }
    }
}
