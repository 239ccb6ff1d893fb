#pragma block-scoped-namespace
namespace DRAREREX.BusinessLayer.Contracts
{
    using System.Drawing;

    /// <summary>
    /// Determines the results of detection processing
    /// of VMDA (or other types of detection) rectangle zone
    /// </summary>
    public class RectangleMetadata
    {
        /// <summary>
        /// Zone rectangle from detection, whether it is masked, and the detector event it belongs
        /// to.
        /// </summary>
        public RectangleMetadata(RectangleF rectangle, bool isMasked,
                                 DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.DetectorEventArgs eventArgs)
        {
            Rectangle = rectangle;
            IsMasked = isMasked;
            EventArgs = eventArgs;
        }

        public RectangleF Rectangle { get; private set; }
        public bool IsMasked { get; private set; }
        public DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.DetectorEventArgs EventArgs { get; private set; }
    }
}
