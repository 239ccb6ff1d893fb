/*
 * Tells whether configuration and repository match or which of them holds new objects.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
   public enum EDeviceConfigurationStatus
   {
      MatchesRepository = 0,
      NewObjectsInRepository = 1,
      NewObjectsInConfiguration = 2
   }
}
