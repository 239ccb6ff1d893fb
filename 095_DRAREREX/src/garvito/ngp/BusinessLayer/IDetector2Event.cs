using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// An event that a detector of the older business layer (<see cref="IDetector2"/>) can raise.
    /// </summary>
    public interface IDetector2Event : IDetectorEvent
    {
        /// <summary>The macro the event starts (111 EmptyProxyDetector2Event).</summary>
        IMacro GetAutomaticRules();

        void SetAutomaticRules(IMacro macro);
    }
}
