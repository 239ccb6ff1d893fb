using System;

namespace DRAREREX.System.Video.Contracts.Controllers
{
	/// <summary>
	/// Элемент управления, который сообщает клиенту о возникающих ошибках в работе с камерой,
	/// связанных с отсутствием подключения к камере, невозможностью воспроизведения сложных моделей камer…, и пр.
	/// </summary>
	public interface INotificationPanelManager : IDisposable
	{
		/// <summary>
		/// Добавить сообщение об ошибке камеры для заданного viewport
		/// </summary>
		/// <param name="message">Сообщение об ошибке</param>
		/// <param name="isHighPriority">Признак высокого приоритета сообщения об ошибке</param>
		/// <param name="checkAccess">Необходимо ли проверить наличие у клиента прав доступа к камере</param>
		/// <param name="canBeMerged">Можно ли сообщения об ошибках конкатенировать</param>
		void AddMessage(string message, bool isHighPriority, bool checkAccess = false, bool canBeMerged = false);

		/// <summary>
		/// Полуить границы фрагмента архива, просмотр которого приостановлен ввиду отсутствия видеозаписей в это время.
		/// </summary>
		/// <param name="begin">Начало приостановки воспроизведения</param>
		/// <param name="end">Конец приостановки воспроизведения</param>
		bool GetTimeRange(out DateTime begin, out DateTime end);
	}
}
