/*
 * Contract for a board event that carries its time, its place in the archive, its camera and a
 * description, gives string forms for display, and compares with other events.
 */
using System;
using BusinessLayerContract = DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters
{
    public interface IEvent : IComparable<IEvent>
    {
        DateTime EventTime { get; }
        DateTime EventPlaceInArchive { get; }
        BusinessLayerContract.LogicalObjects.ICameraAdapter Camera { get; }
        string Description { get; }

        string GetTooltipTitle();
        string GetEventDateTimeString();
        string GetEventTimeString();
        string GetEventDateString();
    }
}
