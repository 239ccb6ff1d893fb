namespace Drarerex.Ngp.BusinessLayer.Configuration
{
	/// <summary>
	/// Представляет набор допустимых значений типа критериев обработки описаний
	/// (нормальные, тревожные описания и т.п.)
	/// </summary>
	public enum EProcessingTypes
	{
		/// <summary>
		/// Для обычных описаний
		/// </summary>
        Normal = 0,

		/// <summary>
        /// Для тревожной ситуации уровня «Предупреждение»
		/// </summary>
        Warning = 1,

		/// <summary>
		/// Для тревожной ситуации уровня «Тревога»
		/// </summary>
        Alarm = 2,

		/// <summary>
		/// Для тревожной ситуации уровня «Авария»
		/// </summary>
        Failure = 3
	}
}
