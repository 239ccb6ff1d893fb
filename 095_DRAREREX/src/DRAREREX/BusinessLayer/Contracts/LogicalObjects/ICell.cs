using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

///<summary>
/// Serializable interface object for describing replaceable field of the Layout.
/// Cell object holds the data for reproducing several images on a layout. 
///</summary>
public interface ICell : IEquatable<ICell>, ISerializable
{
  /// <summary>
  /// Contains information about the source of the video.
  /// </summary>
  ICameraAdapter? CameraAdapter
  {
    get;
    set;
  }

  /// <summary>
  /// A user defined parameters.
  /// </summary>
  IFullBoardSettings? BoardSettings
  {
    get;
    set;
  }

  /// <summary>
  /// Cell size.
  /// </summary>
  System.Drawing.SizeF Dimensions
  {
    get;
    set;
  }

  /// <summary>
  /// Sibling position in boards container.
  /// See Norvivio.Bl.Domain.Board.CellPosition.
  /// </summary>
  int Position { get; }

  /// <summary>
  /// Date/time when this cell has been added.
  /// </summary>
  DateTime CreatedTime { get; set; }

  #region Siblings

  /// <summary>
  /// Position for border calculation.
  /// </summary>
  int LeftSiblingPosition { get; }

  /// <summary>
  /// Position for border calculation.
  /// </summary>
  int RightSiblingPosition { get; }

  /// <summary>
  /// Position for border calculation.
  /// </summary>
  int TopSiblingPosition { get; }

  /// <summary>
  /// Position for border calculation.
  /// </summary>
  int BottomSiblingPosition { get; }

  /// <summary>
  /// Get true when exists sibling cell to the left of this.   
  /// </summary>
  bool HasLeftSibling { get; }

  /// <summary>
  /// Get true when exists sibling cell to the right of this.   
  /// </summary>
  bool HasRightSibling { get; }

  /// <summary>
  /// Get true when exists sibling cell to the top of this.  
  /// </summary>
  bool HasTopSibling { get; }

  /// <summary>
  /// Get true when exists sibling cell to the bottom of this.   
  /// </summary>
  bool HasBottomSibling { get; }

  /// <summary>
  /// Positions of cells linked to this one.
  /// </summary>
  IList<int> LinkedSiblingsPositions { get; }

  bool HasLinkedSiblings { get; }
  #endregion Siblings

  /// <summary>
  /// Position of the right-side border relatively to working area of dock layout.
  /// 0 -- left; 1 -- right;
  /// </summary>
  float RightSpring { get; set; }

  /// <summary>
  /// Position of the bottom border. 0 is the top and 1 is the bottom, like RightSpring.
  /// </summary>
  float BottomSpring { get; set; }

  /// <summary>
  /// The camera name kept for resolving the adapter after the cell is restored.
  /// </summary>
  string? CameraAdapterNameForResolve { get; set; }

  CellVideoParameters VideoParameters { get; set; }

  VideoStitchingParameters VideoStitchingParameters { get; set; }

  /// <summary>
  /// Records the current adapter's name so ResolveAndSetCameraAdapter can find it later.
  /// </summary>
  void UpdateCameraAdapterNameForResolve();
  /// <summary>
  /// Returns false when no adapter matches the stored name, and then CameraAdapter stays unset.
  /// </summary>
  bool ResolveAndSetCameraAdapter(IBusinessLayerProvider businessLayerProvider);
  ICell Clone();
}
