/*
 * Alert id, role id and priority, each with a public setter.
 */
using System;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

public interface IAlertEscalate
{
  Guid AlertId { get; set; }

  Guid Role { get; set; }

  EAlertPriority Priority { get; set; }
}
