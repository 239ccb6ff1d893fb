/*
 * Contract for an alert initiator that describes itself as a string.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IAlertInitiatorInfo
    {
        string GetInformation();
    }
}
