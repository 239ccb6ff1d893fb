/*
 * Builds a macro system event from an event and its domain, copying initiator, action and camera
 * from tt, and hands tt's timestamp and guid to the base class.
 */
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using static Norvivio.Bl.Events.MacroEvent.Types;
using EMacroInitiatorType = Norvivio.Bl.Events.MacroEvent.Types.EMacroInitiatorType;

namespace DRAREREX.BusinessLayer.Model.SystemEvents;

public sealed class MacroSystemEvent : SystemEvent<MacroEvent>
{
    public MacroSystemEvent(Norvivio.Bl.Events.Event blEvent, string domain) : base(blEvent, domain)
    {
        InitiatorType = tt.InitiatorType;
        ActionType = tt.ActionType;
        CameraId = tt.Camera;
        // Every macro event gets Info severity, whatever its action type.
        JournalSeverity = EJournalSeverity.Info;
    }

    public EMacroInitiatorType InitiatorType { get; }
    public ERuleActionType ActionType { get; }

    protected override string GetTimestamp() => tt.Timestamp;

    protected override string GetGuid() => tt.Guid;
}
