namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// Where this host can review the alert, if it can at all.
/// </summary>
public enum AlertReviewMode
{
  /// <summary>
  ///  Alert record was not found or was incorrect.
  /// </summary>
  None,

  /// <summary>
  /// This alert can be reviewed on its host application
  /// </summary>
  OnBoard,

  /// <summary>
  /// This alert can be reviewed on layout
  /// </summary>
  OnLayout
}
