using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// A raised alarm with a lifecycle state, priority and review data. Alerts can be ordered and
/// compared.
/// </summary>
public interface IAlert : IComparable<IAlert>, IEquatable<IAlert>
{
  /// <summary>
  /// Gets unique identifier of this alert.
  /// </summary>
  Guid Id { get; }

  /// <summary>
  /// Gets alert state.
  /// </summary>
  AlertState State { get; }

  /// <summary>
  /// Gets alert priority.
  /// </summary>
  EAlertPriority Priority { get; }

  /// <summary>
  /// Whether this alert is reviewing on any layout.
  /// </summary>
  bool OnReview { get; }

  /// <summary>
  /// Check current application host can review this alert.
  /// </summary>
  AlertReviewMode ReviewMode { get; }

  /// <summary>
  /// Whether this alert state is opened or able to.
  /// </summary>
  bool Pending { get; }

  /// <summary>
  /// Whether this alert state is closed or able to.
  /// </summary>
  bool Closed { get; }

  /// <summary>
  /// Who has raised this alert, access point path.
  /// </summary>
  string Initiator { get; }

  /// <summary>
  /// Who has raised this alert, component type.
  /// </summary>
  Alert.Types.EInitiatorType InitiatorType { get; }

  /// <summary>
  /// When this alert has raised.
  /// </summary>
  DateTime RaisedAt { get; }

  /// <summary>
  /// When did video record for the alert begin?
  /// </summary>
  DateTime ClassifiedAt { get; }

  /// <summary>
  /// Who reviewed this alert record.
  /// </summary>
  string Reviewer { get; }

  /// <summary>
  /// Describes the reason for creating an alert. Alert for UI, rule based alert and alert from macro.
  /// </summary>
  AlertReasonMask ReasonMask { get; }

  /// <summary>
  /// Archive name to change archive context on alert reviewing from global list.
  /// </summary>
  string ArchiveName { get; }

  /// <summary>
  /// In which farm or work group was raised?
  /// </summary>
  string Domain { get; }

  /// <summary>
  /// Camera name
  /// </summary>
  string CameraName { get; }

  /// <summary>
  /// In case when Initiator is Detector or EventFilter, SourceAP is the corresponding [storyboard].[buffer] path.
  /// </summary>
  string SourceAp { get; }

  /// <summary>
  /// In case when Initiator field is Detector or EventFilter, SourceInitiator field containes the SourceAP + inner detector description.
  /// </summary>
  string SourceInitiator { get; }

  /// <summary>
  /// Is Zone
  /// </summary>
  ISecuredZoneProxy Zone { get; }

  /// <summary>
  /// Detector parameters (position, size, etc.)
  /// </summary>
  DetectorEventArgs DetectorEvent { get; }

  /// <summary>
  /// Comment on alert
  /// </summary>
  string UserComment { get; }

  /// <summary>
  /// Status of mandatory comment
  /// </summary>
  MandatoryComment RequiredComment { get; }


  /// <summary>
  /// Update state of an alert. Behavior depends on the serevities and permissions of the responsible.
  /// You can update state of the alert on the layout only which it placed at.
  /// </summary>
  /// <param name="state">Target state.</param>
  /// <param name="forceUpdate">Just raise alert always.</param>
  void Update(AlertState state, bool forceUpdate = false);

  /// <summary>
  /// Gets name of a user responsible for the alert.
  /// </summary>
  /// <returns></returns>
  string GetUserName();

  /// <summary>
  /// Gets detector raising time instead of raised time.
  /// </summary>
  /// <returns></returns>
  DateTime GetDetectorTime();

  /// <summary>
  /// Gets position of alert record.
  /// </summary>
  /// <returns></returns>
  DateTime GetAlertPosition();

  /// <summary>
  /// Gets position and duration of alert record.
  /// </summary>
  /// <returns></returns>
  TimeRange GetAlertRange();
}
