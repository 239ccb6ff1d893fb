/*
 * Holds at most one active uncompleted command and routes track moves and downloaded ranges to it.
 * Move replaces any running command, subscribes to its events and delegates the move. The
 * command's completion clears it, and its update requests are passed on through
 * TrackUpdateRequired.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand
{
  public class UncompletedCommandStrategy
  {
    private IUncompletedCommand _uncompletedCommand;

    public event DataEventHandler<KeyValuePair<Guid, TimeRange>> TrackUpdateRequired;

    public bool IsUncompletedCommandInProgress()
    {
      return _uncompletedCommand != null;
    }

    public void ResetUncompletedCommand()
    {
      if (_uncompletedCommand == null)
        return;

      // The field is cleared before the command's own reset, so a re-entrant call, such as a
      // completion raised during that reset, returns at the null check.
      var uncompletedCommand = _uncompletedCommand;
      _uncompletedCommand = null;
      uncompletedCommand.ResetUncompletedCommand();
      uncompletedCommand.CommandCompleted -= uncompletedCommand_CommandCompleted;
      uncompletedCommand.TrackUpdateRequired -= uncompletedCommand_TrackUpdateRequired;
    }

    public bool Move(IUncompletedCommand command, Guid trackId, out DateTime newPosition)
    {
      if (_uncompletedCommand != null)
      {
        ResetUncompletedCommand();
      }

      _uncompletedCommand = Guard.ArgumentNotNull(command, "command");
      subscribeToStrategyEvents();
      // Success and the new position are whatever the command reports.
      return _uncompletedCommand.Move(trackId, out newPosition);
    }

    public void ProcessDownloadedRange(Guid trackId, TimeRange downloadDataRange)
    {
      // With no active command, downloaded ranges are ignored.
      if (_uncompletedCommand == null)
        return;
      
      _uncompletedCommand.ProcessDownloadedRange(trackId, downloadDataRange);
    }
    
    private void subscribeToStrategyEvents()
    {
      if (_uncompletedCommand == null)
        return;
      
      _uncompletedCommand.CommandCompleted += uncompletedCommand_CommandCompleted;
      _uncompletedCommand.TrackUpdateRequired += uncompletedCommand_TrackUpdateRequired;
    }

    private void uncompletedCommand_CommandCompleted(object sender, EventArgs e)
    {
      ResetUncompletedCommand();
    }

    private void uncompletedCommand_TrackUpdateRequired(object sender, DataEventArgs<KeyValuePair<Guid, TimeRange>> e)
    {
      // The event is re-raised with this strategy as sender, carrying the same track id and range.
      CallHelper.Call(TrackUpdateRequired, this, e.Data);
    }
  }
}
