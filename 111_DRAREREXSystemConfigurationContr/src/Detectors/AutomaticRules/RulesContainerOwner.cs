/*
 * Describes the owner of a set of automatic detector rules and builds its default macro. The
 * constructor fixes the source access point, the owner access point, the event list and a macro
 * name. CreateDefaultMacro then produces an enabled autorule macro whose zone is the owner access
 * point, with one detector condition per event from CreateConditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Logic;
using DRAREREX.System.Configuration.Contracts.Detectors;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
    public partial class RulesContainerOwner : IRulesContainerOwner
    {
        public RulesContainerOwner(string ownerDisplayName, string ownerAccessPoint, IUnitTypeDescriptor source, List<DetectorEventInfo> events)
        {
            Source = source.AccessPoint;
            OwnerAccessPoint = ownerAccessPoint;
            Events = events;
            // For example, owner "Lobby" and a source whose DisplayIdWithName is "3 Motion" give
            // "Lobby: 3 Motion".
            MacroName = $"{ownerDisplayName}: {source.DisplayIdWithName}";
        }

        public string MacroName { get; }

        public string OwnerAccessPoint { get; }

        public string Source { get; }

        public ICollection<DetectorEventInfo> Events { get; }

        public MacroConfig CreateDefaultMacro()
        {
            var mode = new MacroMode
            {
                Autorule = new MacroModeAutorule
                {
                    ZoneAp = OwnerAccessPoint
                },
                Enabled = true
            };
            // A fresh Guid on each call makes every default macro distinct.
            var macro = new MacroConfig
            {
                Guid = Guid.NewGuid().ToString(),
                Name = MacroName,
                Mode = mode
            };
            var conditions = CreateConditions();
            var i = 0;
            foreach (var condition in conditions)
            {
                // Conditions are stored under indices 0, 1, 2 and so on, in event order.
                macro.Conditions[i++] = new MacroCondition { Detector = condition };
            }

            return macro;
        }

        protected virtual List<DetectorMacroCondition> CreateConditions()
        {
            // Spike events trigger on Began; every other event type uses Failed.
            return Events.Select(ev => new DetectorMacroCondition
            {
                EventType = ev.Id,
                SourceAp = Source,
                State = ev.EventType == DetectorEventInfo.Types.EventType.Spike
                    ? DetectorEvent.Types.AlertState.Began
                    : DetectorEvent.Types.AlertState.Failed
            }).ToList();
        }
    }
}
