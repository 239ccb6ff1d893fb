using System;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    /// <summary>
    /// Обработчик ошибок веб-сервиса.
    /// </summary>
    public interface ISaleServiceExceptionBuilder
    {
        /// <summary>
        /// Returns the exception without throwing it; callers throw it themselves.
        /// </summary>
        Exception GetException(string errorMessage);
    }
}
