namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    using global::System;
    using global::System.Linq;

    using Norvivio.Bl.Events;
    using EEventType = Norvivio.Bl.Events.EEventType;

    using Google.Protobuf;

    using DRAREREX.BusinessLayer.Contracts.SystemEvents;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.Utility;
    using ObjectName = garvito.ngp.Common.ObjectName;

    /// <summary>
    /// Represents base system event.
    /// </summary>
    public abstract class SystemEvent<T> : ISystemEvent
        where T : IMessage, new()
    {
        /// <summary>
        /// Флаг освобождения ресурсов.
        /// </summary>
        private bool _isDisposed;

        private EventMeta _meta;

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="SystemEvent{T}"/>.
        /// </summary>
        /// <param name="blEvent">Событие сервер-клиент.</param>
        /// <param name="domain">Домен.</param>
        protected SystemEvent(Event blEvent, string domain)
        {
            // Domain and event are both required; a null value throws before any unpacking.
            this.Domain = Guard.ArgumentNotNull(domain, nameof(domain));

            this._genericEvent = Guard.ArgumentNotNull(blEvent, nameof(blEvent));

            // The body must unpack into T; if it fails, an exception naming the event type is
            // thrown through Guard.
            if (!blEvent.Body.TryUnpack(out this.tt))
            {
                Guard.ThrowException(new Exception($" Can't unpack event. {nameof(blEvent.EventType)}  = '{blEvent.EventType}'"));
            }

            this.Subjects = blEvent.Subjects.ToArray();
            this.JournalSeverity = EJournalSeverity.Info;

            // Every event starts with priority 1, and Priority has no setter, so this value is
            // never changed.
            this.Priority = 1;

            this.LinkedEvents = new global::System.Collections.Generic.List<ISystemEvent>();
        }

        protected T tt;

        #region Public properties
        public virtual string CameraName
        {
            get
            {
                // Uses the camera reference when one is set; otherwise it falls back to the first
                // subject that ObjectName.IsVideo accepts, and returns null when no subject
                // matches.
                return this.CameraId?.AccessPoint ?? this.Subjects.FirstOrDefault(ObjectName.IsVideo);
            }
        }

        public global::System.Collections.Generic.List<ISystemEvent> LinkedEvents { get; set; }

        /// <summary>
        /// Возвращает идентификатор камеры.
        /// </summary>
        public ComponentRef CameraId { get; protected set; }

        /// <summary>
        /// Возвращает Субъект.
        /// </summary>
        public virtual ComponentRef EventObject => this.CameraId;

        /// <summary>
        /// Возвращает идентификатор события.
        /// </summary>
        public Guid Id => this.Meta.Id;

        /// <summary>
        /// Возвращает тип события.
        /// </summary>
        public EEventType EventType => this.Meta.EventType;

        /// <summary>
        /// Возвращает дату и время.
        /// </summary>
        public DateTime EventTime => this.Meta.EventTime;

        /// <summary>
        /// Возвращает мета-данные события.
        /// </summary>
        public IEventMeta Meta
        {
            get
            {
                if (this._meta != null)
                {
                    return this._meta;
                }
                // The metadata is built once and cached; later calls to Id, EventType or EventTime
                // reuse it.
                DateTime getDateTime = this.GetTimestamp().ParsePosixTime();
                // MinValue is left as it is, so converting it to local time cannot shift it to an
                // out-of-range value.
                if (getDateTime != DateTime.MinValue)
                {
                    getDateTime = getDateTime.ToLocalTime();
                }
                this._meta = new EventMeta(this.getGuid(), this._genericEvent.EventType, getDateTime);
                return this._meta;
            }
        }

        /// <summary>
        /// Возвращает домен.
        /// </summary>
        public string Domain { get; }

        /// <summary>
        /// Возвращает массив Субъектов.
        /// </summary>
        public string[] Subjects { get; }

        /// <summary>
        /// Возвращает важность события журнала.
        /// </summary>
        public EJournalSeverity JournalSeverity { get; protected set; }

        /// <summary>
        /// Возвращает время появления события на архиве.
        /// </summary>
        public virtual DateTime ArchiveTime => this.EventTime;

        /// <summary>
        /// Возвращает приоритет события.
        /// </summary>
        public int Priority { get; }
        #endregion

        #region Public methods

        private readonly Event _genericEvent;

        /// <summary>
        /// Возвращает значение, показывающее, удовлетворяет ли событие требованиям асинхронного поиска.
        /// </summary>
        /// <param name="keywords">Массив слов поиска.</param>
        /// <param name="userName"></param>
        /// <returns>Значение, показывающее, удовлетворяет ли событие требованиям асинхронного поиска.</returns>
        public virtual bool Match(string[] keywords, string userName)
        {
            // A null or empty keyword list matches every event.
            if (keywords == null || keywords.Length == 0)
                return true;

            var eventText = this._genericEvent.ToString();

            // Every keyword must occur somewhere in the raw event text, ignoring case; each
            // keyword is tested on its own.
            return keywords.All(keyword => eventText.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Возвращает локализованный текст.
        /// </summary>
        public string LocalizationText => this.GetLocalization();

        protected virtual string GetLocalization()
        {
            return this._genericEvent.Localization?.Text ?? "";
        }
        #endregion

        #region Private methods

        protected abstract string GetTimestamp();

        protected abstract string GetGuid();

        private Guid getGuid()
        {
            // An unparsable GUID gets a random one; because Meta is cached, the Id stays stable
            // for this instance but will differ from any other instance made from the same event.
            if (!Guid.TryParse(this.GetGuid(), out Guid result))
            {
                result = Guid.NewGuid();
            }

            return result;
        }
        #endregion

        #region Perform operations

        /// <summary>
        /// Перегрузка операции !=.
        /// </summary>
        /// <param name="first">Первый обьект для сравнения.</param>
        /// <param name="second">Второй обьект для сравнения.</param>
        /// <returns>Результат сравнения.</returns>
        public static bool operator !=(SystemEvent<T> first, SystemEvent<T> second)
        {
            // Goes through object.Equals, which handles nulls before calling the virtual Equals.
            return !Equals(first, second);
        }

        /// <summary>
        /// Перегрузка операции ==.
        /// </summary>
        /// <param name="first">Первый обьект для сравнения.</param>
        /// <param name="second">Второй обьект для сравнения.</param>
        /// <returns>Результат сравнения.</returns>
        public static bool operator ==(SystemEvent<T> first, SystemEvent<T> second)
        {
            return Equals(first, second);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Возвращает хэш код.
        /// </summary>
        /// <returns>Хэш код.</returns>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(this.Id
                );
        }

        /// <summary>
        /// Проверяет, является ли данный обьект эквивалентным другому.
        /// </summary>
        /// <param name="obj"> Другой обьект</param>
        /// <returns>Результат проверки.</returns>
        public override bool Equals(object obj)
        {
            // Equality is by Id only, so events of different classes with the same Id are equal
            // here unless a subclass narrows it.
            return obj is ISystemEvent && this.Equals((ISystemEvent)obj);
        }

        /// <summary>
        /// Проверяет, является ли данное событие эквивалентным переданному.
        /// </summary>
        /// <param name="obj">Другое событие.</param>
        /// <returns>Результат проверки.</returns>
        public virtual bool Equals(ISystemEvent obj)
        {
            return obj != null && obj.Id == this.Id;
        }

        /// <summary>
        /// Сравнивает события.
        /// </summary>
        /// <param name="other"> Событие для сравнения.</param>
        public int CompareTo(ISystemEvent other)
        {
            // The argument order is reversed so that sorting puts the newest events first; other
            // must not be null.
            return other.EventTime.CompareTo(this.EventTime);
        }

        /// <summary>
        /// Возвращает строку, представляющую текущий объект.
        /// </summary>
        /// <returns>
        /// Строка, представляющая текущий объект.
        /// </returns>
        public override string ToString()
        {
            return $"EventType: {this.EventType}; EventTime: {this.EventTime}; EventComponent: {this.EventObject?.FriendlyName ?? ""}";
        }
        #endregion

        public void Dispose()
        {
            if (this._isDisposed) return;
            // After disposal tt is cleared, so members that read tt will fail, while values cached
            // in the constructor and metadata that was already built stay available.
            this.tt = default;
            this._isDisposed = true;
        }
    }
}
