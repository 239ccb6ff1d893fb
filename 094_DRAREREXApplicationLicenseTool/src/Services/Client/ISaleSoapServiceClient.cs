namespace DRAREREX.Application.LicenseTool.Services.Client
{
    /// <summary>
    /// Интерфейс для работы с веб-сервисом получения ключей
    /// </summary>
    public interface ISaleSoapServiceClient
    {
        /// <summary>
        /// Метод получения ключа по определённым параметрам. 
        /// Параметры принимаются через объект <see cref="GenerateParams"/>.
        /// </summary>
        /// <param name="params">Параметры формирования ключа</param>
        /// <param name="requestKey">запрос</param>
        GenerateKeyResult GenerateKeyAdvanced(string requestKey, GenerateParams @params);

        /// <summary>
        /// Метод проверки работоспособности сервиса
        /// </summary>
        /// <param name="testString"></param>
        /// <returns></returns>
        string TestService(string testString);

        /// <summary>
        /// Метод получения информации для системы по серийному номеру
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        SystemInformation FindSystemInformationBySerialNumber(string serialNumber);

        /// <summary>
        /// Метод формирования ключа с учётом доступных сегментов.
        /// </summary>
        /// <param name="configurationSerialNumber">серийный номер конфигурации(идентификатор продукта)</param>
        /// <param name="requestKey">запрос</param>
        GenerateKeyResult GenerateKey(string configurationSerialNumber, string requestKey);
    }
}
