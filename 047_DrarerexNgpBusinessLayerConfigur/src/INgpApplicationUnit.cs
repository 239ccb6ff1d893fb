/*
 * Exposes an event channel, GetUid, and a settable restart-required flag.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal interface INgpApplicationUnit
    {
        string EventChannel { get; }
        string GetUid();
        bool IsRestartRequired { get; set; }
    }
   
}
