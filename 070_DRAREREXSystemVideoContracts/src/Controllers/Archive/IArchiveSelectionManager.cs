using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.System.Video.Contracts.Controllers.Archive
{
	/// <summary>
	/// Управление отображением выделения интервала архива на таймлайне.
	/// </summary>
	public interface IArchiveSelectionManager
	{
		/// <summary>
		/// Вовзращает границы выделенного пользователем интервала или <see langword="null"/>,
		/// если выделение не было выполнено.
		/// </summary>
		TimeRange Selection { get; }

		/// <summary>
		/// Вовзращает или определяет объект, отвечающий за корректировку границ выделения авриха.
		/// </summary>
		ITimelineRangeCorrector RangeCorrector { get; set; }

		/// <summary>
		/// Определяет присутствия выделения.
		/// </summary>
		bool HasSelection { get; }

		/// <summary>
		/// Определяет наличие прав у пользователя, осуществляющего просмотр архива,
		/// на выбор интервала (scope).
		/// В том случае, когда выбор интервала запрещен, в контроллере редактирования
		/// границ выделения архива (
		/// <seealso cref="DRAREREX.Framework.UI.Contracts.GraphicControls.SelectionController"/>)
		/// нажатие клавиши <c>Shift</c> игнорируется.
		/// </summary>
		bool HasPermissionToSelectRange { get; }

		/// <summary>
		/// Событие изменения границ выделения архива.
		/// </summary>
		event EventHandler SelectionChanged;

		/// <summary>
		/// Останов обработки элемента таймлайна, отображающего выделение интервала архива.
		/// </summary>
		void Stop();

		/// <summary>
		/// Возобновление обработки элемента таймлайна, отображающего выделение интервала архива.
		/// </summary>
		void Start();

		/// <summary>
		/// Установка границ выделенного пользователем интервала.
		/// </summary>
		/// <param name="range">Границы выделенного интервала.</param>
		void SetSelection(TimeRange range);

		/// <summary>
		/// Очистка выделения.
		/// </summary>
		void ClearSelection();

		/// <summary>
		/// Registers an object that holds the selection.
		/// </summary>
		void AddHolder(ISelectionHolder holder);
	}
}
