namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls;
    using garvito.ngp.BusinessLayer;
    using garvito.ngp.BusinessLayer.Global;

    /// <summary>
    /// The older form of the camera-to-archive pair (Archives.CameraToArchiveBinding pairs unit descriptors): the
    /// archives tab's older binding node, its grid controller and DefaultArchiveUpdater read the camera, its adapter and
    /// the archive of the business layer, and the writing mode the pair had when read.
    /// </summary>
    public class CameraToArchiveBinding
    {
        private CameraToArchiveWritingMode? _initialWritingMode;

        public CameraToArchiveBinding(ICameraAdapter cameraAdapter, IArchive archive)
        {
            CameraAdapter = Guard.ArgumentNotNull(cameraAdapter, "cameraAdapter");
            Archive = Guard.ArgumentNotNull(archive, "archive");
        }

        public ICameraAdapter CameraAdapter { get; private set; }

        public ICamera Camera
        {
            get { return CameraAdapter.Camera; }
        }

        public IArchive Archive { get; private set; }

        /// <summary>
        /// Not written when there is no binding; every frame when the binding writes permanently; within a timetable
        /// when the camera's rules write to the archive; else on demand (the binding's rules start it).
        /// </summary>
        public CameraToArchiveWritingMode InitialWritingMode
        {
            get
            {
                if (_initialWritingMode == null)
                {
                    var binding = GetArchiveBinding();
                    _initialWritingMode = binding == null ? CameraToArchiveWritingMode.None
                        : binding.PermanentWrite ? CameraToArchiveWritingMode.Full
                        : GetWriteArchiveTimezone() != null ? CameraToArchiveWritingMode.InsideOfTimeZone
                        : CameraToArchiveWritingMode.OnDemand;
                }
                return _initialWritingMode.Value;
            }
        }

        public CameraToArchiveWritingMode WritingMode
        {
            get { return InitialWritingMode; }
        }

        public IArchiveBinding GetArchiveBinding()
        {
            return Camera.GetArchiveBinding(Archive);
        }

        /// <summary>
        /// The timetable whose automatic rules write the camera to the archive; null when none does.
        /// </summary>
        public Timezone GetWriteArchiveTimezone()
        {
            return Camera.Zone.AutoRules
                .Where(pair => pair.Value.Actions.OfType<RuleAction.WriteArchive>().Any(rule => rule.Archive == Archive))
                .Select(pair => pair.Key)
                .FirstOrDefault();
        }
    }
}
