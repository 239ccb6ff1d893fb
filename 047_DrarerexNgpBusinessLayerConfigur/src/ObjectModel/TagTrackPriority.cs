/*
 * Tag track priority modes, each with a localized display key; None is zero and the others count
 * up from 1 in declaration order.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
   public enum TagTrackPriority
   {
      [LocalizedDisplayName("TelemetryProperties_TagTrackPriority_None")]
      None = 0,
      [LocalizedDisplayName("TelemetryProperties_TagTrackPriority_Manual")]
      Manual,
      [LocalizedDisplayName("TelemetryProperties_TagTrackPriority_Automatic")]
      Automatic,
      /// <summary>
      /// Values are implicit, so adding a member above this one shifts UserPriority (3) and
      /// UserPriorityManual (4).
      /// </summary>
      [LocalizedDisplayName("TelemetryProperties_TagTrackPriority_UserPriority")]
      UserPriority,
      [LocalizedDisplayName("TelemetryProperties_TagTrackPriority_UserPriorityManual")]
      UserPriorityManual
   }
}
