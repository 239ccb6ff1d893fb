using DRAREREX.Application.LicenseTool.Services.Client;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    /// <summary>
    /// Сервис для работы с веб-сервисом получения активационного ключа DRAREREX. Оборачивает weservice методы в дополнительную логику.
    /// </summary>
    public interface ISaleService
    {
        /// <summary>
        /// Returns the activation key text, or throws a localized or web exception.
        /// </summary>
        string GenerateKey(string productId, bool isDemo, string activationRequest);

        SystemInformation FindSystemInformationBySerialNumber(string serialNumber);
    }
}
