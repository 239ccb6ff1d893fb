using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// Is implemented by components acts as storyboard storage.
/// </summary>
public interface IStoryBoardStorage : IArchiveDataSource
{
  /// <summary>
  /// Gets color for displaying in global list.
  /// </summary>
  Color DisplayColor { get; }

  /// <summary>
  /// Gets name of owned archive storage.
  /// </summary>
  string ArchiveName { get; }

  /// <summary>
  /// Archive instance themselves.
  /// </summary>
  IArchive Archive { get; }

  /// <summary>
  /// Tests whether the container has records from the specified detector. 
  /// </summary>
  /// <param name="detectorStoryboard">Source detector storyboard.</param>
  bool HasSourceFor(string detectorStoryboard);
}
