using Drarerex.Ngp.BusinessLayer.Configuration.Domain;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The older detector's members that the detector engines' callers read.
    /// </summary>
    public partial interface IDetector2
    {
        /// <summary>The detector's unit: its type and its visual elements.</summary>
        IDetectorUnit Unit { get; }

        /// <summary>The camera the detector analyses.</summary>
        ICamera Camera { get; }
    }
}
