namespace DRAREREX.Application.LicenseTool.Contracts
{
    /// <summary>
    /// An interface for defining a strategy of getting key request
    /// </summary>
    public interface IReceivingActivationRequestStrategy
    {
        /// <summary>
        /// Composes an activation request depending on getting strategy
        /// </summary>
        /// <param name="productId">The product Id</param>
        /// <returns>Composed activation request</returns>
        string GetRequest(string productId);
    }
}
