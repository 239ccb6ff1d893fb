using System;

namespace DRAREREX.BusinessLayer.Contracts
{
	/// <summary>
	/// Each flag is one bit, 1 to 16384, so filters combine with OR. All sets every bit of a
	/// positive int (int.MaxValue), including bits not yet named.
	/// </summary>
	[Flags]
	public enum EventFilter : int
	{
		/// <summary>
		/// Нет флагов
		/// </summary>
	    None = 0,

        /// <summary>
        /// Важное событие
        /// </summary>
	    AlarmFlag = 1 << 0,

        /// <summary>
        /// Предупреждающее событие
        /// </summary>
	    WarningFlag = 1 << 1,

        /// <summary>
        /// Ложное событие
        /// </summary>
	    FalseFlag = 1 << 2,
	    
        /// <summary>
        /// Без классификации
        /// </summary>
	    UnclassifiedFlag = 1 << 3,

        /// <summary>
        /// Событие, созданное оператором
        /// </summary>
	    InitiatedByOperator = 1 << 4,

        /// <summary>
        /// Событие, созданное по детектору видеоаналитики
        /// </summary>
        InitiatedByVideoDetector = 1 << 5,

        /// <summary>
        /// Событие, созданное по детектору аудиоаналитики
        /// </summary>
	    InitiatedByAudioDetector = 1 << 6,

        /// <summary>
        /// Событие, созданное сенсором
        /// </summary>
	    InitiatedBySensor = 1 << 7,
        
        /// <summary>
        /// Закладка
        /// </summary>
        Bookmark = 1 << 8,

        /// <summary>
        /// События детекторов
        /// </summary>
	    DetectorEvents = 1 << 9, 

        /// <summary>
        /// Событие старта записи
        /// </summary>
        StartRecord = 1 << 10,

        /// <summary>
        /// Событие останова записи
        /// </summary>
        EndRecord = 1 << 11,

        /// <summary>
        /// Событие
        /// </summary>
        Title = 1 << 12,

		/// <summary>
		/// События распознавания номеров
		/// </summary>
        LPR = 1 << 13,

		/// <summary>
		/// События распознавания лиц
		/// </summary>
		Face = 1 << 14,

        /// <summary>
        /// Bits 16, 32, 64 and 128 together equal 240.
        /// </summary>
        Initiators = InitiatedByOperator|InitiatedByVideoDetector|InitiatedByAudioDetector|InitiatedBySensor,

		/// <summary>
		/// Bits 1 to 8 together equal 15.
		/// </summary>
		Alerts = AlarmFlag|WarningFlag|FalseFlag|UnclassifiedFlag,

	    /// <summary>
	    /// This is 15 plus 512, 1024 and 2048, which equals 3599. Bookmark, Title, LPR and Face are
	    /// not included.
	    /// </summary>
	    EventTypes = Alerts | DetectorEvents | StartRecord | EndRecord,

		/// <summary>
		/// Все флаги
		/// </summary>
		All = int.MaxValue,

		// The archive panel's names for the same filters (133 ArchivePanel, EventFilterStatusPane).
		AllAvailable = All,
		Alarm = AlarmFlag,
		Warning = WarningFlag,
		False = FalseFlag,
		Unclassified = UnclassifiedFlag,
		UserBookmark = Bookmark,

		// The event filter dialog's names for the same filters (133 EventFilterResources).
		ClassificationAlarm = AlarmFlag,
		ClassificationWarning = WarningFlag,
		ClassificationFalse = FalseFlag,
		ClassificationUnclassified = UnclassifiedFlag,
		Comment = Bookmark,
		EventObjectType_Operator = InitiatedByOperator,
		EventObjectType_VideoDetector = InitiatedByVideoDetector,
		EventObjectType_AudioDetector = InitiatedByAudioDetector,
		EventObjectType_Sensor = InitiatedBySensor,

		// older contract's names, for their callers (083 SearchFragmentDataFilter): events found by a text
		// search, by a search by image.
		TextSearch = 1 << 15,
		SearchByImage = 1 << 16,

		// older contract's names, for their callers (073 EventFilterParameter): the initiator scopes by detector
		// type, by detector and by searcher, and the event type and initiator parts of a filter.
		Type = 1 << 17,
		Detector = 1 << 18,
		Searcher = 1 << 19,
		EventMask = EventTypes,
		InitiatorMask = Initiators | Type | Detector | Searcher
	}
}
