/*
 * Holds one alert escalation as settable properties: the alert id, a role id and a priority.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class AlertEscalate : IAlertEscalate
    {
        public AlertEscalate() { }

        public Guid AlertId { get; set; }

        public Guid Role { get; set; }

        public EAlertPriority Priority { get; set; }
    }
}
