namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// Описывает результат получения сессии для управления телеметрией.
    /// </summary>
    public class AcquireTelemetrySessionResult
    {
        /// <summary>
        /// Конструктор класса AcquireTelemetrySessionResult.
        /// </summary>
        /// <param name="session">Сессия управления телеметрией, если удалось получить</param>
        /// <param name="blockingTelemetry">Пользователь, занявший сессию</param>
        public AcquireTelemetrySessionResult(ITelemetryControlSession session, TelemetrySessionOwner blockingTelemetry)
        {
            // Session is meant to be set when the session was obtained; BlockingTelemetry names
            // who holds it otherwise. Callers should check both, since nothing here forces exactly
            // one of them to be set.
            Session = session;
            BlockingTelemetry = blockingTelemetry;
        }

        /// <summary>
        /// Возвращает сессию управления телеметрией.
        /// </summary>
        public ITelemetryControlSession Session { get; private set; }

        /// <summary>
        /// Возвращает пользователя, занявшего сессию.
        /// </summary>
        public TelemetrySessionOwner BlockingTelemetry { get; private set; }
    }

    /// <summary>
    /// Описывает результат проверки доступности захвата сессии для управления телеметрией.
    /// </summary>
    public class TelemetrySessionAvailableResult
    {
        /// <summary>
        /// IsAvailable tells whether this user may take the session; CurrentSessionOwner describes
        /// whoever holds it now.
        /// </summary>
        public TelemetrySessionAvailableResult(bool isAvailable, TelemetrySessionOwner currentSessionOwner)
        {
            IsAvailable = isAvailable;
            CurrentSessionOwner = currentSessionOwner;
        }

        /// <summary>
        /// Возвращает признак включения телеметрии у данного пользователя.
        /// </summary>
        public bool IsAvailable { get; private set; }

        /// <summary>
        /// Возвращает информацию о текущем владельце перехваченной сессии.
        /// </summary>
        public TelemetrySessionOwner CurrentSessionOwner { get; private set; }
    }

    /// <summary>
    /// Учетная информация о запросившем сессию
    /// </summary>
    public class TelemetrySessionOwner
    {
        /// <summary>
        /// Identifies a session holder by user name and host, so the same user on two machines
        /// counts as two owners.
        /// </summary>
        public TelemetrySessionOwner(string userName, string hostName)
        {
            UserName = userName;
            HostName = hostName;
        }

        /// <summary>
        /// Возвращает имя пользователя, запросившего управление
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Возвращает имя компьютера с которого пришел запрос    
        /// </summary>
        public string HostName { get; private set; }
    }
}
