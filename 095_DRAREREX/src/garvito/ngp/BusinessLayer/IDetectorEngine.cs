using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using DRAREREX.BusinessLayer.Contracts;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A detector engine of a camera (older business layer): one kind of analytics, run on one of the camera's
    /// streams, with the detectors it holds; its settings and its unit (the visual elements) are its own.
    /// </summary>
    public interface IDetectorEngine : IComponent, IConfigurable
    {
        string TypeName { get; }

        string TypeDisplayName { get; }

        /// <summary>The camera stream the engine analyses: the displayed or the recorded one.</summary>
        VideoStreamType CameraStream { get; }

        /// <summary>How many detectors the engine may hold.</summary>
        int MaxDetectorCount { get; }

        IDetectorUnit Unit { get; }

        ITypedServiceProvider<IDetector2> Detectors { get; }
    }
}
