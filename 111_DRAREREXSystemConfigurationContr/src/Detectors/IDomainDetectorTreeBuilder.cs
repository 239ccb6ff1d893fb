using global::System;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    /// <summary>
    /// Builds one domain's detector tree in one view of the detectors tab (DetectorTreeBuilder keeps one for the
    /// devices view and one for the groups view): Connect builds it, and the view not shown is suspended.
    /// </summary>
    internal interface IDomainDetectorTreeBuilder : IDisposable
    {
        void Connect();

        void Suspend();

        void Resume();
    }
}
