/*
 * Load and save states; Uninitialized is the default zero value.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public enum UptodateStatus
    {
        Uninitialized,
        Loading,
        Clean,
        Dirty,
        Saving
    }
}
