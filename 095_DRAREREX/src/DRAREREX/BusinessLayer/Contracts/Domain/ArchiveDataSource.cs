/*
 * Names where archive data comes from; None is the default, zero value.
 */
namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    public enum ArchiveDataSource
    {
        None,
        Cached,
        Remote
    }
}
