/*
 * Pairs a detected plate's rectangle and full plate text with the detector event that produced
 * them.
 */
#pragma block-scoped-namespace
namespace DRAREREX.BusinessLayer.Contracts
{
    using System.Drawing;

    /// <summary>
    /// Determines the results of LPR detection processing
    /// </summary>
    public class LprMetadata
    {
        /// <summary>
        /// Values are set only here; the properties have private setters.
        /// </summary>
        public LprMetadata(RectangleF plateRectangle, string plateFull,
                           DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.DetectorEventArgs eventArgs)
        {
            PlateRectangle = plateRectangle;
            PlateFull = plateFull;
            EventArgs = eventArgs;
        }

        public RectangleF PlateRectangle { get; private set; }
        public string PlateFull { get; private set; }
        public DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.DetectorEventArgs EventArgs { get; private set; }
    }
}
