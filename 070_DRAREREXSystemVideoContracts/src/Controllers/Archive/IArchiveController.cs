using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace DRAREREX.System.Video.Contracts.Controllers.Archive
{
	/// <summary>
	/// Контроллер для управления работой графических элементов, предоставляющих доступ к архиву.
	/// </summary>
	public interface IArchiveController
	{
		/// <summary>
		/// Вовзращает модель данных, отображаемых на панели архива.
		/// </summary>
		IArchiveModel ArchiveModel { get; }

		/// <summary>
		/// Вовзращает менеджер отображения текущего выделенного интервала архива.
		/// </summary>
		IArchiveSelectionManager SelectionManager { get; }

		/// <summary>
		/// Чтобы создать фрагмент, надо в ответ на это событие вызвать метод <see cref="ChangeArchivePositionToAlert"/>.
		/// В параметрах события передается структура с настройками детектора, которые необходимо отобразить на панели архива.
		/// </summary>
		event DataEventHandler<DetectorEventArgs> ShowDetectorEventArgs;

		/// <summary>
		/// Событие вызывается в ответ на вызов метода <see cref="ChangeArchiveRange"/>, если новый диапазон архива
		/// выходит за границы видимой на таймлайне области.
		/// </summary>
		event EventHandler SwitchToSearchMode;

		/// <summary>
		/// Raised when the user asks to add a bookmark at the current archive point.
		/// </summary>
		event EventHandler AddBookmarkRequest;

		/// <summary>
		/// Событие вызывается в ответ на нажатие кнопки gui "Отмена" в тулбаре панели архива.
		/// </summary>
		event DataEventHandler<Point> RemoveRequest;

		/// <summary>
		/// Событие вызывается в ответ на нажатие кнопки gui "Подтвердить/Скопировать" в тулбаре панели архива.
		/// </summary>
		event DataEventHandler<Point> ReplicateRequest;

		/// <summary>
		/// Событие вызывается в ответ на вызов метода <see cref="IArchiveController.StartFragmentSearch"/>
		/// или в ответ перехода, когда в ротацию попадает новая камера или выбирается новый каер.
		/// Вторым параметром передается состояние feature export to AVI для трека.
		/// </summary>
		event DataEventHandler<IEnumerable<Pair<int, bool>>> AvailabilityOfSnapshotExportChanged;

		/// <summary>
		/// Keyed by viewport id, with a flag saying whether AVI export is available for that track.
		/// </summary>
		event DataEventHandler<IDictionary<int, bool>> AvailabilityOfAviExportChanged;
		
		/// <summary>
		/// Событие вызывается в ответ к работе грида матрицы камеры.
		/// </summary>
		event EventHandler<ArchiveRecordStatusChangedEventArgs> ArchiveRecordUpdateStatusRequested;

		/// <summary>
		/// Событие изменения прогресса загрузки архива за выбранное время.
		/// </summary>
		event DataEventHandler<ProgressInfo> ProgressChanged;

		/// <summary>
		/// Событие сообщает о том, что изменилась позиция воспроизведения архива.
		/// </summary>
		event DataEventHandler<DateTime> ArchivePositionUpdated;

		/// <summary>
		/// Событие сообщает, что изменились границы видимого интервала на таймлайне
		/// </summary>
		event EventHandler RangeChanged;

		/// <summary>
		/// Raised when IsExportAllowed may have changed, so callers should read it again.
		/// </summary>
		event EventHandler AllowExportChanged;

		bool IsExportAllowed { get; }

		/// <summary>
		/// Set only. It tells the controller whether the export dialog is open.
		/// </summary>
		bool IsExportDialogOpened { set; }

		/// <summary>
		/// Вовзращает количество камер, отображаемых на панели архива.
		/// </summary>
		int TrackCount { get; }

		/// <summary>
		/// Вовзращает графический элемент - панель архива.
		/// </summary>
		IArchivePanel ArchivePanel { get; }

		/// <summary>
		/// Возвращает границы выделенного пользователем интервала или <see langword="null"/>,
		/// если выделение не было выполнено.
		/// </summary>
		TimeRange CurrentSelection { get; }

		/// <summary>
		/// Информирует контроллер о том, какое viewport всех отображаемых на панели архива является выбранным.
		/// Важно, чтобы это свойство вызывалось, когда в панели архива нет признаков
		/// ожидания данных, отсутствия данных, загрузки и пр.
		/// Контроллер изменяет интерфейс панели архива в зависимости от этого параметра.
		/// По этой причине, для правильной работы следует, чтобы в панели архива всегда
		/// было установлено окно, для которого определен viewportId (<seealso cref="IVideoChannel.HasViewport"/>).
		/// Значение -1 используется для скрытия кнопок
		/// </summary>
		int SelectedTrackViewportId { get; set; }

		/// <summary>
		/// Reports AVI export availability for one viewport, as sent in
		/// AvailabilityOfAviExportChanged.
		/// </summary>
		bool IsExportToAviAvailable(int viewportId);

		/// <summary>
		/// Возвращает границы архива.
		/// </summary>
		TimeRange ArchiveRange { get; }

		/// <summary>
		/// Инициализация контроллера с заданной моделью данных .
		/// </summary>
		/// <param name="model">Модель данных, отображаемых на панели аврхива.</param>
		void Start(IArchiveModel model);

		/// <summary>
		/// Остановка вотображения панели архива и ликвидации ресурсов контроллера.
		/// </summary>
		void Stop();

		/// <summary>
		/// Приостановка работы контроллера.
		/// </summary>
		void Suspend();

		/// <summary>
		/// Возобновление работы контроллера.
		/// </summary>
		void Resume();

		/// <summary>
		/// Увеличение скорости воспроизведения архива.
		/// </summary>
		void IncreaseSpeed();

		/// <summary>
		/// Уменьшение скорости воспроизведения архива.
		/// </summary>
		void DecreaseSpeed();

		/// <summary>
		/// Добавляет на админель новый графический элемент настроек камеры.
		/// </summary>
		/// <param name="archive">Коллекция архивов</param>
		/// <param name="trackParams">Параметры графического элемента, настроек камеры.</param>
		/// <param name="speed">Скорость воспроизведания.</param>
		void AddTrack(
			int viewportId,
			IEnumerable<IArchiveDataSource> archive,
			ITrackParams trackParams,
			PlaySpeed speed);

		/// <summary>
		/// Shows or hides the tracks that are not selected on the archive panel.
		/// </summary>
		void SetUnselectedTrackVisibility(bool isVisible);

		/// <summary>
		/// Изменяет источник архива на указанном треке.
		/// </summary>
		/// <param name="archive">Новый источник архива</param>
		void ChangeArchiveOnTrack(
			int viewportId,
			IEnumerable<IArchiveDataSource> archive);

		/// <summary>
		/// Check this before RemoveTrack or ChangeArchiveOnTrack for a viewport.
		/// </summary>
		bool ContainsTrack(int viewportId);

		/// <summary>
		/// Удаляет указанный трек из панели.
		/// </summary>
		void RemoveTrack(int viewportId, PlaySpeed speed);

		/// <summary>
		/// Возвращает камеру по указанному viewport
		/// </summary>
		ICameraAdapter GetCameraAdapter(int viewportId);

		/// <summary>
		/// Установка видимого диапазона таймлайна.
		/// </summary>
		/// <param name="cursorTime">Точка максимального приближения курсора на таймлайне.</param>
		/// <param name="range">Видимый диапазон таймлайна.</param>
		/// <param name="selection">Выделенный диапазон таймлайна.</param>
		/// <remarks>
		/// Необходимо, чтобы входящие в диапазон даты были валидными.
		/// Длительность видимого диапазона не должна превышать минимально-допустимого значения.
		/// </remarks>
		void SetCursorPositionParameters(DateTime cursorTime, TimeRange range, TimeRange selection);

		/// <summary>
		/// Обновить состояние видимых камер, после перезагрузки содержимого лэйаута.
		/// </summary>
		void UpdateContent(IEnumerable<int> viewportIdCollection);

		/// <summary>
		/// Jumps the playback point to the neighbouring found fragment.
		/// </summary>
		void ProcessMoveToPreviousFragment();
		void ProcessMoveToNextFragment();
		/// <summary>
		/// Frame stepping moves one frame at a time and is meant for paused playback.
		/// </summary>
		void MoveToNextFrame();
		void MoveToPreviousFrame();

		void ChangePlaySpeed(PlaySpeed playSpeed);

		/// <summary>
		/// Подписывается на событие контроллера архива
		/// </summary>
		void SetArchiveEventsSubscriber(IArchiveEventsSubscriber eventsObserver);

		/// <summary>
		/// Перемещает курсор таймлайна в точку события детектора.
		/// </summary>
		/// <param name="alert">Объект событии детектора.</param>
		void ChangeArchivePositionToAlert(IAlert alert);

		/// <summary>
		/// Перемещает курсор таймлайна в точку нового диапазона события детктора.
		/// </summary>
		/// <param name="range">Новый диапазон интервала архива.</param>
		void ChangeArchiveRange(
			TimeRange range);

		/// <summary>
		/// Sets the playback point. isBegin chooses which end of the detector event to use, and
		/// byDrag marks a move made by dragging the cursor.
		/// </summary>
		void ChangeArchivePosition(
			DateTime newPosition,
			DetectorEventArgs detectorEventArgs = null,
			bool isBegin = true,
			bool byDrag = false);

		/// <summary>
		/// Определяет наличие отобранного пользователем интервала времени за границами видимой области таймлайна.
		/// </summary>
		/// <param name="range">
		/// Видимая область таймлайна. Если она равна <see langword="null"/>, то вызывается метод <see cref="SelectionManager"/>.
		/// </param>
		/// <param name="archivePosition">
		/// Возвращает конечную точку интервала, если определено наличие интервала за границами видимой области таймлайна,
		/// или ноль, если границы интервала попадают в видимую область.
		/// </param>
		/// <returns>
		/// Вовзращает <see langword="true"/>, если определено наличие выделенного пользователем интервала за границами
		/// видимой области таймлайна. Иначе - <see langword="false"/>.
		/// Если входящий параметр <paramref name="range"/> равен <see langword="null"/>,
		/// устанавливает исходящий параметр <paramref name="archivePosition"/> равным <see langword="null"/>.
		/// </returns>
		bool IsArchivePositionOutOfRange(TimeRange range, out DateTime archivePosition);

		/// <summary>
		/// Вовзращает границу фрагмента, до которого воспроизводится архив.
		/// </summary>
		DateTime CurrentPosition { get; }

		/// <summary>
		/// Starts fragment search. AvailabilityOfSnapshotExportChanged is raised in response.
		/// </summary>
		void StartFragmentSearch();

		void StopFragmentSearch();

		/// <summary>
		/// True between StartFragmentSearch and StopFragmentSearch.
		/// </summary>
		bool IsFragmentSearchStarted { get; }

		/// <summary>
		/// Изменяет прогресс загрузки архива за выбранное время.
		/// </summary>
		/// <param name="progress">Значение прогресса.</param>
		void ChangeCurrentProgress(ProgressInfo progress);

		/// <summary>
		/// Pauses playback but keeps the tracks and the playback point.
		/// </summary>
		void PauseArchivePlaying();

		/// <summary>
		/// Возвращает значение, указывающее, воспроизводится ли архив.
		/// </summary>
		bool IsArchivePlaying();

		/// <summary>
		/// Resets a track. A null position leaves the position choice to the implementation.
		/// </summary>
		Task SetTrackToDefaultStateAsync(int viewportId, DateTime? position, PlaySpeed speed);

		/// <summary>
		/// Refreshes one track's data for the given time range only.
		/// </summary>
		void UpdateTrack(int viewportId, TimeRange range);

		/// <summary>
		/// Suspends and resumes playback only, unlike Suspend and Resume, which act on the whole
		/// controller.
		/// </summary>
		void SuspendPlayback();
		void ResumePlayback();

		/// <summary>
		/// Сохраняет текущее положение таймлайна
		/// </summary>
		StoredSettings SaveRangeAndSelection();

		/// <summary>
		/// Восстанавливает положение таймлайна
		/// </summary>
		void RestoreRangeAndSelection(ref StoredSettings settings, bool applyChangingPosition = true);

		/// <summary>
		/// Controls repeat playback of an archive section.
		/// </summary>
		ILoopPlayController LoopPlayController { get; }
		/// <summary>
		/// Brackets a search. Each BeginSearch should be matched by an EndSearch.
		/// </summary>
		void BeginSearch();
		void EndSearch();
		/// <summary>
		/// Default length of the archive interval, in minutes.
		/// </summary>
		int DefaultDurationMin { get; }

		/// <summary>
		/// Заводит видео на указанные viewport'ы, плэйлист которых передаётся в камеры.
		/// На завершение коннекта вызывается переданный в <param name="setupViewportsAction"/> экшн.
		/// </summary>
		/// <param name="viewportIdCollection">Список viewport'ов</param>
		/// <param name="position">Момент в архиве, на который настроить видео</param>
		/// <param name="setupViewportsAction">Экшн для настройки видеоканалов только что созданных вьюпортов</param>
		Task ConnectAsync(IEnumerable<int> viewportIdCollection, DateTime? position, Action setupViewportsAction);

		/// <summary>
		/// Brings the archive panel in line with the monitor view mode.
		/// </summary>
		void UpdateMonitoringMode(MonitorViewMode mode);
		/// <summary>
		/// Clears the given interval on the given channels.
		/// </summary>
		void ClearInterval(IVideoChannel[] channels, TimeRange interval);
	}
}
