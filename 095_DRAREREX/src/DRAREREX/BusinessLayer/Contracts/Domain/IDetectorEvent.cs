namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// An event that a detector can raise.
    /// </summary>
    public interface IDetectorEvent
    {
        string Name { get; }

        /// <summary>The detector that raises the event.</summary>
        string EventSupplierName { get; }

        NotificationPhaseType PhaseType { get; }

        string LocalizedName { get; }
    }
}
