using System.Collections.Generic;
using System.Threading.Tasks;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// A detector component that exposes its events, scene descriptions, nested detectors and the lines
/// and zones of its metadata.
/// </summary>
public interface IDetector : IBaseComponent, IActivatedComponent, INamedComponent
{
  /// <summary>
  /// Get type name
  /// </summary>
  string TypeName { get; }

  /// <summary>
  /// Get storyboard path
  /// </summary>
  string Storyboard { get; }

  /// <summary>
  /// Get detector enumeration events list
  /// </summary>
  IEnumerable<IDetectorEvent> Events { get; }

  /// <summary>
  /// Get scene properties collection
  /// </summary>
  IEnumerable<ISceneDescription> SceneDescriptions { get; }

  /// <summary>
  /// Get detectors
  /// </summary>
  IEnumerable<IDetector> Detectors { get; }

  /// <summary>
  /// Get detectors groups
  /// </summary>
  IEnumerable<EDetectorsGroup> DetectorGroups { get; }

  /// <summary>
  /// Whether object tracking is recorded for this detector.
  /// </summary>
  bool IsRecordingObjectsTrackingEnabled { get; }

  ///<summary>Returns an array of all lines.</summary>
  LineMetadata[] Lines { get; }

  ///<summary>Returns an array of all zones.</summary>
  ZoneMetadata[] Zones { get; }

  /// <summary>
  /// Shows whether detector metadata was loaded.
  /// </summary>
  bool IsMetadataLoaded { get; }

  /// <summary>
  /// Loads metadata of detector: zones, lines, endpoint etc.
  /// </summary>
  /// <returns></returns>
  Task LoadMetadataAsync();

  /// <summary>
  /// Gets whether detector is Privacy detector    
  /// </summary>
  bool? IsPrivacyDetectorInfo { get; }

  /// <summary>
  /// The name the user gave the detector.
  /// </summary>
  string DisplayName { get; }
}
