namespace DRAREREX.Reporting.PeopleCounterPlugin.Reports
{
    /// <summary>
    /// Константы
    /// </summary>
	public static class Constants
	{
        /// <summary>
        /// Протокол - Действия
        /// </summary>
		public const string SourceProtocolAction = null;
        /// <summary>
        /// Протокол - Тип источника
        /// </summary>
		public const string SourceProtocolSourceType = "PEOPLE_COUNTER";
        /// <summary>
        /// Протокол фейсбазы - Действия
        /// </summary>
		public const string FaceSourceProtocolAction = "PERSON_NOT_FOUND";
        /// <summary>
        /// Протокол фейсбазы - Действия 2
        /// </summary>
		public const string FaceSourceProtocolAction2 = "FIND_PERSON";
        /// <summary>
        /// Протокол фейсбазы - Тип источника
        /// </summary>
		public const string FaceSourceProtocolSourceType = "FIRSERVER";
        /// <summary>
        /// Протокол камеры - Тип источника
        /// </summary>
        public const string CameraSourceProtocolSourceType = "CAM";
        /// <summary>
        /// Протокол фэйскапчера - Тип источника
        /// </summary>
		public const string FaceCaptureSourceProtocolSourceType = "CAM_FACECAPTURE";
	}
}
