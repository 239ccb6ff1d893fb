namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    /// <summary>
    /// Статусы проверки контрольной суммы.
    /// </summary>
    public enum ChecksumStatus
    {
        /// <summary>
        /// Статус проверки контрольной суммы неизвестен.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Контрольная сумма архива достоверна.
        /// </summary>
        Ok = 1,

        /// <summary>
        /// В общении с сервером архива произошла ошибка связи.
        /// </summary>
        ConnectionError = 2,

        /// <summary>
        /// Сервер архива не может выполнить контроль, так как он не поддерживается.
        /// </summary>
        NotSupported = 3
    };
}
