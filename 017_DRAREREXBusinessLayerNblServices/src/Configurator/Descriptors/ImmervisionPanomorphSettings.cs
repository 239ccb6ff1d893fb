using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// The panomorph settings of one camera as its video source unit holds them (VideoSourceUnitTypeDescriptor's
    /// PanomorphSettings); 028's serializable settings of that name are above this part.
    /// </summary>
    public partial class ImmervisionPanomorphSettings : IImmervisionPanomorphSettings
    {
        public ImmervisionPanomorphSettings(string cameraName, IVideoSourceUnitTypeDescriptor unit)
        {
            CameraName = cameraName;
            DomainName = unit.Domain;
            IsPanomorphOn = unit.IsPanomorphOn;
            PanomorphCameraPosition = unit.PanomorphCameraPosition;
            PanomorphCameraLensType = new PanomorphLensDescription { RPLName = unit.PanomorphCameraLens };
            ViewType = unit.PanomorphViewType;
            FitToFrame = unit.PanomorphFitToFrame;
            FisheyeCircleCalibration = unit.FisheyeCircleCalibration;
        }

        /// <summary>The settings a camera record carries (Camera.Panomorph); a camera without a panomorph lens has none: off.</summary>
        public ImmervisionPanomorphSettings(string cameraName, Norvivio.Bl.Domain.Panomorph panomorph)
        {
            CameraName = cameraName;
            IsPanomorphOn = panomorph?.Enabled == true;
            PanomorphCameraPosition = (PanomorphCameraPosition)(panomorph?.CameraPosition ?? 0);
            PanomorphCameraLensType = new PanomorphLensDescription { RPLName = panomorph?.CameraLens ?? string.Empty };
            ViewType = (PanomorphViewType)(panomorph?.ViewType ?? 0);
            FitToFrame = panomorph?.FitToFrame == true;
            FisheyeCircleCalibration = new List<FisheyeCircle>();
        }

        public string CameraName { get; set; }

        public string DomainName { get; set; }

        public bool IsPanomorphOn { get; set; }

        public PanomorphCameraPosition PanomorphCameraPosition { get; set; }

        public PanomorphLensDescription PanomorphCameraLensType { get; set; }

        public PanomorphViewType ViewType { get; set; }

        public bool FitToFrame { get; set; }

        public bool ShowFullPerimeter { get; set; }

        public IList<FisheyeCircle> FisheyeCircleCalibration { get; set; }

        public bool FisheyeCircleCalibrationEquals(IList<FisheyeCircle> other)
        {
            return other != null && FisheyeCircleCalibration.SequenceEqual(other);
        }

        public double CameraPictureRotation { get; set; }
    }
}
