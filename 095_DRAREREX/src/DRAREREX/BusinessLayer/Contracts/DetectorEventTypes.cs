namespace DRAREREX.BusinessLayer.Contracts
{
	#region [  DetectorEventTypes  ]

	/// <summary>
	/// The strings must match the event names the detectors send, including case; "faceAppeared"
	/// and "PeopleIn" differ in style and must stay as they are.
	/// </summary>
	public static class DetectorEventTypes
	{
        /// <summary>
        ///   Класс базового атомарного события в котором содержится 
        ///   информация об атрибутах объекта детектора.
        /// </summary>
        public const string OBJECT_ATTRIBUTES = "ObjectAttributesEvent";

        /// <summary>
        ///   Класс базового атомарного события сообщающего о том 
        ///   что идентификации одного объекта по другой было с успехом завершена.
        /// </summary>
        public const string QUERY_DETECTED = "QueryDetected";
        
		/// <summary>
		///   Анализ видеопотока выявил кадр с лицом, которое нужно идентифицировать.
		/// </summary>
		public const string FACE_APPEARED =  "faceAppeared";

		/// <summary>
		///   Срабатывание линии пересечения в направлении "вовнутрь помещения".
		/// </summary>
		public const string PEOPLE_IN =      "PeopleIn";

		/// <summary>
		///   Срабатывание линии пересечения в направлении "в общественное место".
		/// </summary>
		public const string PEOPLE_OUT =     "PeopleOut";

		/// <summary>
		///   Анализ видеопотока выявил кадр с номером, который нужно идентифицировать.
		/// </summary>
		public const string PLATE_RECOGNIZED = "plateRecognized";

        /// <summary>
        /// Идентификация номера автомобиля, указанного в списке.
        /// </summary>
        public const string LISTED_LPR_DETECTED = "listed_lpr_detected";

        /// <summary>
        /// Идентификация лица, указанного в списке.
        /// </summary>
        public const string LISTED_FACE_DETECTED = "listed_face_detected";

        /// <summary>
        /// Распознавание транспортного средства.
        /// </summary>
        public const string VEHICLE_RECOGNIZED = "VehicleRecognized";

        /// <summary>
        /// Предоставление трека для объекта.
        /// </summary>
        public const string TARGET_LIFE_EVENT = "TargetLifeEvent";

		/// <summary>
		/// Объект обнаружен в интеллектуальной зоне.
		/// </summary>
		public const string OBJECT_DESCRIPTOR = "ObjectDescriptorEvent";

		/// <summary>
		///  Рассылка по интеллектуальным зонам
		/// </summary>
		public const string INTRUSION =      "intrusion";
	}

	#endregion
}
