using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  /// <summary>
  /// Editor side of a panel; it is itself a board, so it can be hosted in the same container as the
  /// panel it edits.
  /// </summary>
  public interface IBaseBoardEditor : IBaseBoard
  {
    bool HidePanel { get; set; }

    /// <summary>
    /// User friendly name of Board/Monitoring group
    /// </summary>
    string BoardName { get; set; }

    event EventHandler BoardNameChanged;
    /// <summary>
    /// Both template events carry the template name as a string, matching the names passed to
    /// SetAvailableTemplates.
    /// </summary>
    event DataEventHandler<string> TemplateSelected;
    event DataEventHandler<string> TemplateRemoveRequested;

    /// <summary>
    /// Ok button pressed
    /// </summary>
    event EventHandler ApplyRequested;

    /// <summary>
    /// Cancel button pressed
    /// </summary>
    event EventHandler CancelRequested;

    /// <summary>
    /// Replaces the template names the editor offers; these names are what TemplateSelected and
    /// TemplateRemoveRequested report back.
    /// </summary>
    void SetAvailableTemplates(IEnumerable<string> availableTemplates);
  }
}
