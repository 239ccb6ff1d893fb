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
  OnLayout,

  // Names the alert manager and the alarm board use: a review begun on the board, or in the client (on its layout).
  AlertReviewBoard = OnBoard,
  BOARD = OnBoard,
  AlertReviewClient = OnLayout,

  // older contract's name, for its callers (038 AlertWorkflowProcessor.cs): a review in the alert's own window
  Window
}
