using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Contracts.Detectors;
using DRAREREX.System.Configuration.Controllers.Detectors.Descriptors;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.Older
{
    /// <summary>
    /// The older detectors tab's detector node (DetectorsConfigurationController; the current tab's node of this name
    /// stands on a detector unit): a detector of a detector engine (older business layer), shown through the older
    /// DetectorTypeDescriptor, with its automatic rules; its visual elements are its children, and a change of them
    /// marks it changed.
    /// </summary>
    public class DetectorConfigurableObject : BaseConfigurableObject<IDetector2>, IAutomaticRulesViewUpdater
    {
        private readonly IAutoRulesController _autoRulesController;

        private bool _isChildCollectionModified;

        public DetectorConfigurableObject(IDetector2 detector, IAutoRulesController autoRulesController, IDetectorEngine detectorEngine)
            : base(detector, detector.DisplayId, detector.Name, DisplayableObjectType.Detector)
        {
            _autoRulesController = Guard.ArgumentNotNull(autoRulesController, "autoRulesController");
            Descriptor = DetectorTypeDescriptor.Create(detector, detector.GetSettings(), null);
            _autoRulesController.EditingStatusChanged += (sender, e) => UpdateEditingStatus();
        }

        /// <summary>Set when a visual element of the detector was added or removed.</summary>
        public bool IsChildCollectionModified
        {
            get { return _isChildCollectionModified; }
            set
            {
                _isChildCollectionModified = value;
                UpdateEditingStatus();
            }
        }

        public void UpdateAutomaticRulesView()
        {
            _autoRulesController.DetachView();
            _autoRulesController.AttachView();
        }

        protected override EditingStatus HasChanges()
        {
            var status = base.HasChanges() | _autoRulesController.EditingStatus;
            return _isChildCollectionModified ? status | EditingStatus.Changed : status;
        }

        public override void Dispose()
        {
            _autoRulesController.Dispose();
            base.Dispose();
        }
    }
}
