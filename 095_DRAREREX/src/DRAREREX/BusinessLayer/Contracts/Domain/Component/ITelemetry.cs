using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Ptz;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// PTZ telemetry. A session must be acquired before the device can be controlled.
/// </summary>
public interface ITelemetry : IEquipmentComponent, INamedComponent
{
  /// <summary>
  /// Whether the device supports the capability in the given mode.
  /// </summary>
  bool QueryCap(garvito.ngp.BusinessLayer.TelemetryCapability capability, TelemetryParamMode mode);

  /// <summary>
  /// The highest preset number the device takes.
  /// </summary>
  int GetMaxPresetsCount();

  Task<AcquireTelemetrySessionResult> AcquireSessionAsync();

  Task<TelemetrySessionAvailableResult> IsSessionAvailableAsync(CancellationToken token);

  Task<IEnumerable<string>> GetToursAsync();

  /// <summary>
  /// Keys are preset numbers and values are preset names.
  /// </summary>
  Task<IDictionary<int, string>> GetPresetsInfoAsync(); //(type)-(name)

  Task<PtzPoint> GetAbsolutePositionAsync(CancellationToken token = default);

  ITelemetryCapabilities TelemetryCapabilities { get; }

  Task<IEnumerable<TnTTracker>> GetTagTrackTrackersAsync();

  void UpdateTrackers();

  ETagAndTrackMode TagTrackPriority { get; }

  /// <summary>
  /// Patrol is run through a state control, so it can be held for a time or without limit.
  /// </summary>
  IStateControl Patrol { get; }

  /// <summary>
  /// When set, discrete control is preferred over continuous control.
  /// </summary>
  bool DiscreteOverContinous { get; }

  bool IsContinuesModeSelected { get; set; }

  /// <summary>
  /// corbaName names the tracker that owns the track.
  /// </summary>
  void FollowTrack(string corbaName, int trackId);

  /// <summary>
  /// Moves toward point x, y in the view of the named tracker.
  /// </summary>
  void MoveToCoords(string corbaName, float x, float y);

  event EventHandler PresetCollectionUpdated;

  event EventHandler TrackersChanged;

  /// <summary>
  /// Grants the role the permissions (by id, each with its parameter) on the telemetry (older set-up command).
  /// </summary>
  void SetRolePermissions(Guid roleId, Guid[] permissionIds, string[] parameters);
}
