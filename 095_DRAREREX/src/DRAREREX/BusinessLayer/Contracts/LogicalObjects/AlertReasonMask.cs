/*
 * Bit flags for why an alert was raised; UserAlert|RuleAlert gives 12.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

[Flags]
public enum AlertReasonMask
{
  UserAlert = 4,
  RuleAlert = 8,
  MacroAlert = 16
}
