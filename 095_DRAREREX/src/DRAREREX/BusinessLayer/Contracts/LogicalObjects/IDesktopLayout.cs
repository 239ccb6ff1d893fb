using System.Collections.Generic; 
using System.Runtime.Serialization;
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// Serializable interface for exporting collection of monitors.
/// </summary>
public interface IDesktopLayout : ISerializable
{
  /// <summary>
  /// Host having been set up.
  /// </summary>
  string HostName { get; }

  /// <summary>
  /// This collection holds monitors data.
  /// </summary>
  IList<Monitor> Monitors { get; }
    
  /// <summary>
  /// Supposed collection bounds.
  /// </summary>
  Rectangle TotalBounds { get; }
}
