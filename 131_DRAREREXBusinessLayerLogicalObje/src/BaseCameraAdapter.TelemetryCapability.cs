using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public abstract partial class BaseCameraAdapter
    {
        /// <summary>
        /// ICameraAdapter's capability cache, which only the older zoom controller (133 VideoZoomController)
        /// reads: its older implementation (TelemetryCapabilityCachingService) is left out of the build, so an
        /// adapter has none, and that controller takes the capabilities as not loaded.
        /// </summary>
        public virtual ITelemetryCapabilityCachingService TelemetryCapability
        {
            get { return null; }
        }
    }
}
