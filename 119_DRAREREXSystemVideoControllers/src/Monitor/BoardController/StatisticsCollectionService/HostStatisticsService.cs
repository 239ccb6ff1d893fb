using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Norvivio.Bl.Statistics;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatisticsCollectionService
{
	/// <summary>
	/// Сервис для запроса статистики с сервера.
	/// </summary>
	public class HostStatisticsService
	{
		private readonly IRootContainer _root;

		/// <summary>
		/// Each SerialDisposable holds one live subscription; assigning a new Disposable disposes
		/// the previous one.
		/// </summary>
		private SerialDisposable _hostDataWatcher;
		private SerialDisposable _camerasDataWatcher;

		/// <summary>
		/// Key lists are kept between calls so Resume can resubscribe with the same keys; only the
		/// Restart methods clear them.
		/// </summary>
		private readonly List<StatPointKey> _hostStatPointKeys = new List<StatPointKey>();
		private readonly List<StatPointKey> _camerasStatPointKeys = new List<StatPointKey>();

		/// <summary>
		/// Событие, которое происходит при обновлении статистики.
		/// </summary>
		public DataEventHandler<StatPoint> HostStatisticsUpdated;

		/// <summary>
		/// Событие, которое происходит при обновлении статистики.
		/// </summary>
		public DataEventHandler<StatPoint> CameraStatisticsUpdated;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="root">
		/// Контейнер объектов.
		/// <see cref="IRootContainer"/>
		/// </param>
		public HostStatisticsService(IRootContainer root)
		{
			_root = root;

			_hostDataWatcher = new SerialDisposable();
			_camerasDataWatcher = new SerialDisposable();
		}

		/// <summary>
		/// Метод для старта запросов статистики с сервера по хосту.
		/// </summary>
		/// <param name="hostname">Имя хоста.</param>
		/// <param name="archivesAccessPoints">Список точек доступа архивов.</param>
		public void StartHostStatisticsCollection(string hostname, IEnumerable<string> archivesAccessPoints)
		{
			initHostStatPointKeys(hostname, archivesAccessPoints);
			subscribeHostUpdates();
		}

		private void subscribeHostUpdates()
		{
			// A disposed SerialDisposable disposes any later assignment at once, so after Suspend
			// or a restart a fresh one must be created before subscribing.
			if (_hostDataWatcher.IsDisposed)
			{
				_hostDataWatcher = new SerialDisposable();
			}

			// The key list is copied to an array, so later changes to the list do not affect the
			// running subscription.
			_hostDataWatcher.Disposable =
				_root.StatisticsService.Watch(_hostStatPointKeys.ToArray()).
				Subscribe(update =>
				{
					CallHelper.Call(this, HostStatisticsUpdated, update);
				});
		}

		/// <summary>
		/// Appends to the list without clearing it; calling StartHostStatisticsCollection twice
		/// leaves duplicate keys. Only RestartHostStatistics clears first.
		/// </summary>
		private void initHostStatPointKeys(string hostname, IEnumerable<string> archivesAccessPoints)
		{
			// Per host: uptime and CPU keys, then one archive status key per access point; for two
			// access points that gives four keys.
			_hostStatPointKeys.Add(new StatPointKey() { Name = hostname, Type = StatPointType.Machine_Uptime });
			_hostStatPointKeys.Add(new StatPointKey() { Name = hostname, Type = StatPointType.Machine_CPU_Utilization });

			foreach (var label in archivesAccessPoints)
			{
				_hostStatPointKeys.Add(new StatPointKey() { Name = label, Type = StatPointType.Archive_Status });
			}
		}

		/// <summary>
		/// Метод для старта запросов статистики с сервера по переданным камерам.
		/// </summary>
		/// <param name="cameraNames">Список <see cref="IEnumerable{T}"/> имен камер.</param>
		public void StartCameraStatisticsCollection(IEnumerable<string> cameraNames)
		{
			initCamerasStatPointKeys(cameraNames);
			subscribeCameraUpdates();
		}

		/// <summary>
		/// Метод для рестарта запросов статистики с сервера по переданным камерам.
		/// </summary>
		/// <param name="cameraNames">Список <see cref="IEnumerable{T}"/> имен камер.</param>
		public void RestartCameraStatistics(IEnumerable<string> cameraNames)
		{
			// Clearing before disposing and rebuilding means the new subscription watches only the
			// cameras passed in now.
			_camerasStatPointKeys.Clear();
			_camerasDataWatcher.Dispose();

			initCamerasStatPointKeys(cameraNames);
			subscribeCameraUpdates();
		}

		private void initCamerasStatPointKeys(IEnumerable<string> cameraNames)
		{
			cameraNames.ForEach(initCameraStatPointKeys);
		}

		/// <summary>
		/// Метод для рестарта запросов статистики с сервера по хосту.
		/// </summary>
		/// <param name="hostname">Имя хоста.</param>
		/// <param name="archivesAccessPoints">Список точек доступа архивов.</param>
		public void RestartHostStatistics(string hostname, IEnumerable<string> archivesAccessPoints)
		{
			_hostStatPointKeys.Clear();
			_hostDataWatcher.Dispose();

			initHostStatPointKeys(hostname, archivesAccessPoints);
			subscribeHostUpdates();
		}

		/// <summary>
		/// Three keys per camera: fps, kilobit bitrate and frame bitrate; ten cameras give thirty
		/// keys.
		/// </summary>
		private void initCameraStatPointKeys(string cameraName)
		{
			_camerasStatPointKeys.Add(new StatPointKey() { Name = cameraName, Type = StatPointType.Camera_Actual_Fps });
			_camerasStatPointKeys.Add(new StatPointKey() { Name = cameraName, Type = StatPointType.Camera_Bitrate_Kilobits });
			_camerasStatPointKeys.Add(new StatPointKey() { Name = cameraName, Type = StatPointType.Camera_Bitrate_Frames });
		}

		private void subscribeCameraUpdates()
		{
			if (_camerasDataWatcher.IsDisposed)
			{
				_camerasDataWatcher = new SerialDisposable();
			}

			_camerasDataWatcher.Disposable =
				_root.StatisticsService.Watch(_camerasStatPointKeys.ToArray()).
				Subscribe(update =>
				{
					CallHelper.Call(this, CameraStatisticsUpdated, update);
				});
		}

		/// <summary>
		/// Метод для остановки запросов статистики с сервера.
		/// </summary>
		public void Suspend()
		{
			_hostDataWatcher.Dispose();
			_camerasDataWatcher.Dispose();
		}

		/// <summary>
		/// Метод для возобновления запросов статистики с сервера.
		/// </summary>
		public void Resume()
		{
			// Works only because subscribe* replaces a disposed SerialDisposable before assigning.
			subscribeHostUpdates();
			subscribeCameraUpdates();
		}

	}
}
