/*
 * Bit masks for command kinds; test one with (offer & DIRECT_COMMAND_FLAG) != 0, so 0x05 holds the
 * continuous and direct flags.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
   public static class TelemetryOfferMasks
   {
      public const int CONTINUOUS_COMMAND_FLAG = (1 << 0); // 0x01
      public const int DISCRETE_COMMAND_FLAG = (1 << 1); // 0x02
      public const int DIRECT_COMMAND_FLAG = (1 << 2); // 0x04
      public const int AUTO_COMMAND_FLAG = (1 << 3); // 0x08 
   }
}
