using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// An infrared ray component whose state can be matched against detector events.
/// </summary>
public interface IRay : IEquipmentComponent, IState, garvito.ngp.BusinessLayer.IAutomaticRulesTrigger
{
  /// <summary>
  /// Check if object is an initiator of the event
  /// </summary>
  /// <param name="detectorEventArgs">Event</param>
  bool IsInitiatorOfEvent(DetectorEventArgs detectorEventArgs);

  /// <summary>
  /// Get current state
  /// </summary>
  bool GetCurrentState();

  /// <summary>
  /// The sensor's automatic rules (older business layer); null when it keeps none.
  /// </summary>
  garvito.ngp.BusinessLayer.DetectorAutoRules AutomaticRules { get; }
}
