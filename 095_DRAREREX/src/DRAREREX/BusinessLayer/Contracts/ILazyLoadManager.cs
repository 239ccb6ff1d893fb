using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
	/// <summary>
	/// Представляет управление ленивой загрузкой
	/// </summary>
	public interface ILazyLoadManager<T>
	{
		/// <summary>
		/// Происходит, когда получено значение
		/// Порядок вызова обработчиков при получении T: любой, но каждый следующий будет запущен только когда выполнится предыдущий
		/// Порядок вызова обработчиков при получении Exception не определен
		/// </summary>
		event DataEventHandler<T> DataReceived;

		/// <summary>
		/// Запуск загрузки
		/// </summary>
		void StartGetValues();
	}
}
