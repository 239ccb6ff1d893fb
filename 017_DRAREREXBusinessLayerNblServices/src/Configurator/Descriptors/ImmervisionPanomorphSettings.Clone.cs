using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public partial class ImmervisionPanomorphSettings
    {
        /// <summary>
        /// A copy with a list of calibration circles of its own.
        /// </summary>
        public IImmervisionPanomorphSettings Clone()
        {
            var clone = (ImmervisionPanomorphSettings)MemberwiseClone();
            clone.FisheyeCircleCalibration = FisheyeCircleCalibration?.ToList();
            return clone;
        }
    }
}
