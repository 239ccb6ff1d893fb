/*
 * Wraps the key-sale SOAP client so that callers get either a usable result or an exception. The
 * constructor sets the process-wide web proxy and then creates the client. Each call goes through
 * the client, and any exception it throws is rewrapped as a WebException. A non-empty error key in
 * the reply is turned into an exception by the injected builder. Generated keys arrive as bytes
 * and are returned as UTF-8 text.
 */
using System;
using System.Net;
using System.Text;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Services.Client;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Application.LicenseTool.BusinessLayer
{
    /// <summary>
    /// Сервис для работы с веб-сервисом получения активационного ключа DRAREREX. Оборачивает weservice методы в дополнительную логику.
    /// </summary>
    public class SaleService : ISaleService
    {
        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="exceptionBuilder">Обработчик ошибок веб-сервиса</param>
        public SaleService(ISaleServiceExceptionBuilder exceptionBuilder)
        {
            _exceptionBuilder = exceptionBuilder.ArgumentNotNull(nameof(exceptionBuilder));

            // This runs before the client is created, and it changes a static WebRequest setting,
            // so it affects every later request in the process.
            setDefaultProxyForAllWebRequest();

            _saleSoapServiceClient = SaleSoapServiceClientFactory.MakeNew();
        }

        public string GenerateKey(string productId, bool isDemo, string activationRequest)
        {
            var result = getKeyResult(productId, isDemo, activationRequest);

            var errorString = result.ErrorKey;

            // Params are appended to the key: "serial.number.is.expired" with the param "X" gives
            // "serial.number.is.expired\n\tX". The builder no longer matches that exactly, so it
            // maps it to its generic error.
            foreach (var str in result.ErrorParams)
            {
                errorString += "\n\t" + str;
            }

            // An empty key with no params means success; a null key with params still gives a
            // non-empty string, so the call throws.
            checkErrorMessage(errorKey: errorString);

            return Encoding.UTF8.GetString(bytes: result.Key);
        }

        public SystemInformation FindSystemInformationBySerialNumber(string serialNumber)
        {
            SystemInformation result;
            try
            {
                result = _saleSoapServiceClient.FindSystemInformationBySerialNumber(serialNumber: serialNumber);
            }
            catch (Exception exp)
            {
                throw new WebException(message: formatWebServiceErrorMessage(errorMessage: exp.Message), innerException: exp);
            }

            // This is reached only when the call succeeded; a reply that has an error key throws
            // instead of being returned.
            checkErrorMessage(errorKey: result.ErrorKey);

            return result;
        }

        private void checkErrorMessage(string errorKey)
        {
            if (string.IsNullOrEmpty(value: errorKey))
            {
                return;
            }

            throw _exceptionBuilder.GetException(errorMessage: errorKey);
        }

        private GenerateKeyResult getKeyResult(string productId, bool isDemo, string activationRequest)
        {
            GenerateKeyResult result;
            try
            {
                // Demo keys go through the advanced call and ignore productId; other keys use
                // productId as the configuration serial number.
                if (isDemo)
                {
                    var generateParams = new GenerateParams(isDemo);
                    result = _saleSoapServiceClient.GenerateKeyAdvanced(requestKey: activationRequest, @params: generateParams);
                }
                else
                {
                    result = _saleSoapServiceClient.GenerateKey(configurationSerialNumber: productId, requestKey: activationRequest);
                }
            }
            catch (Exception exp)
            {
                // Only exceptions from the client call are wrapped; the message reads "Web server
                // return error: <text>." and the original stays as the inner exception.
                throw new WebException(message: formatWebServiceErrorMessage(errorMessage: exp.Message), innerException: exp);
            }

            return result;
        }

        private static string formatWebServiceErrorMessage(string errorMessage)
        {
            return $@"Web server return error: {errorMessage}.";
        }

        private static void setDefaultProxyForAllWebRequest()
        {
            WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
            WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
        }

        private readonly ISaleSoapServiceClient _saleSoapServiceClient;
        private readonly ISaleServiceExceptionBuilder _exceptionBuilder;
    }
}
