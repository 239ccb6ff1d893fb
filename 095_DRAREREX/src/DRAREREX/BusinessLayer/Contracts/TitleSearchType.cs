/*
 * Search by a full receipt or by a single title.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    public enum TitleSearchType
    {
        FullReceipt,
        SingleTitle
    }
}
