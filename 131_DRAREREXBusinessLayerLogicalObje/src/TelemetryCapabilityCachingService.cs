/*
 * Caches which telemetry capabilities a camera's telemetry supports, and in which parameter mode,
 * loading them on a BackgroundWorker. FillActiveTelemetry resets the cache to eight unknown
 * entries and starts the worker. The worker fetches the camera's telemetry, tries each capability
 * in absolute, relative and then vector mode, and reads the maximum preset count. On completion
 * the cache is marked loaded and SupportedCapabilitiesChecked is raised. Queries made before that
 * return false and start a load. When a telemetry of this camera changes its activation state, the
 * cache is reloaded, or, if a load is running, the reload is queued until that load completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	public class TelemetryCapabilityCachingService : ITelemetryCapabilityCachingService, IDisposable
	{
		/// <summary>
		/// Guards the loading, loaded and reload flags and the writes to the capability dictionary;
		/// _activeTelemetry is assigned outside it.
		/// </summary>
		private readonly object lock_object = new object();

		private bool _isDisposed;
		private ITelemetry _activeTelemetry;
		/// <summary>
		/// A null value means no tried mode has been found supported for that capability yet.
		/// </summary>
		private IDictionary<TelemetryCapability, TelemetryParamMode?> _supportedCapabilities;

		private readonly ICameraAdapter _cameraAdapter;
		private readonly IBusinessLayerProvider _businessLayerProvider;
		private string _telemetryName;
		/// <summary>
		/// Set when an activation change arrives during a load; the worker's completion then starts
		/// a fresh load instead of reporting.
		/// </summary>
		private bool _reloadRequested;

		public TelemetryCapabilityCachingService(ICameraAdapter cameraAdapter)
		{
			_cameraAdapter = Guard.ArgumentNotNull(cameraAdapter, "CameraAdapter");
			_businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();

			MinAllowedPresetNumber = 0;
			// 99 remains the upper bound until a load reads GetMaxPresetsCount from the telemetry.
			MaxAllowedPresetNumber = 99;
			_telemetryName = string.Empty;

			IsCapabilitiesLoaded = false;
			IsCapabilitiesLoading = false;
			_businessLayerProvider.ComponentPropertiesChangedObserver.IsActivatedChanged += businessLayerProvider_IsActivatedChanged;
		}

		public void Dispose()
		{
			if (_isDisposed)
				return;

			_businessLayerProvider.ComponentPropertiesChangedObserver.IsActivatedChanged -= businessLayerProvider_IsActivatedChanged;
			_isDisposed = true;
		}

		public event EventHandler SupportedCapabilitiesChecked;

		public bool IsCapabilitiesLoaded { get; private set; }
		public bool IsCapabilitiesLoading { get; private set; }

		public bool IsPointMoveCommandAvailable()
		{
			return isCommandAvailable(TelemetryCapability.PtdPoint);
		}

		public bool IsTelemetrySupported()
		{
			// With no telemetry, a finished load means the camera has none. Otherwise
			// TryGetCapabilityMode is used only to start a load, and the answer is false until
			// SupportedCapabilitiesChecked fires.
			if (_activeTelemetry == null)
			{
				lock (lock_object)
				{
					if (IsCapabilitiesLoaded)
						return false;
				}

				TelemetryParamMode param;
				TryGetCapabilityMode(TelemetryCapability.PtdPoint, out param);				
				return false;
			}

			// Support also requires the current user's control permission on the telemetry's name.
			return SecurityPermissionChecker.CheckEntityAccess(_activeTelemetry.Name,
				TelemetryAccess.Control);
		}

		public bool IsAreaZoomCommandAvailable()
		{
			return isCommandAvailable(TelemetryCapability.PtdAreaZoom);
		}

		public bool IsPresetCommandAvailable()
		{
			return isCommandAvailable(TelemetryCapability.Presets);
		}

		public string TelemetryName
		{
			get
			{
				// Looked up lazily and kept once non-empty, so a later telemetry rename is not
				// picked up.
				if (string.IsNullOrEmpty(_telemetryName) && _cameraAdapter.IsTelemetrySupported)
					_telemetryName = _cameraAdapter.Camera.Telemetry.Name;

				return _telemetryName;
			}
		}

		public int MinAllowedPresetNumber { get; private set; }
		public int MaxAllowedPresetNumber { get; private set; }

		/// <summary>
		/// Данный метод асинхронный. 
		///  - При наличии Телеметрии будет произведена попытка получить текущие возможности Телеметрии. 
		///  - По окончанию получения результата поднимется событие SupportedCapabilitiesChecked
		/// </summary>
		public void FillActiveTelemetry()
		{
			lock (lock_object)
			{
				if (IsCapabilitiesLoading)
					return;
			}

			// The dictionary is replaced before the worker starts, so a restarted load never keeps
			// modes found by an earlier one.
			createEmptyCapabilities();
			checkSupportedCapabilities();
		}

		/// <summary>
		/// Для возможности опроса поддержки возможностей устройства должен быть выполнен метод "FillActiveTelemetry"
		/// </summary>
		public bool TryGetCapabilityMode(TelemetryCapability capability, out TelemetryParamMode mode)
		{
			mode = TelemetryParamMode.UnknownMode;
			bool isLoaded;
			lock (lock_object)
			{
				isLoaded = IsCapabilitiesLoaded;
			}

			// Not yet loaded: a load is started and the caller must retry after
			// SupportedCapabilitiesChecked.
			if (!isLoaded)
			{
				FillActiveTelemetry();
				return false;
			}

			TelemetryParamMode? result;
			// A key present with a null value returns false, meaning no tried mode was supported.
			if (_supportedCapabilities.TryGetValue(capability, out result))
			{
				if (result.HasValue)
					mode = result.Value;

				return result.HasValue;
			}

			return false;
		}

		private void onRaiseSupportedCapabilitiesChecked()
		{
			var temp = SupportedCapabilitiesChecked;
			if (temp != null)
				temp(this, EventArgs.Empty);
		}

		private void getSupportedCapabilities()
		{
			bool isSupported;

			// Modes are tried in this order and the first supported mode is kept for each key.
			foreach (var mode in new[] { TelemetryParamMode.AbsoluteMode, TelemetryParamMode.RelMode, TelemetryParamMode.VecMode })
			{
				// Keys are copied to a list so that assigning values inside the loop does not
				// disturb their enumeration. Example: if PtdPoint answers false for AbsoluteMode
				// and true for RelMode, it stores RelMode, and the VecMode pass leaves it
				// unchanged.
				foreach (var capability in _supportedCapabilities.Keys.ToList())
				{
					// A failed query ends the whole scan, leaving every capability not yet found
					// as null.
					if (!queryTelemetryCapability(capability, mode, out isSupported))
						return;

					if (isSupported)
					{
						lock (lock_object)
						{
							if (!_supportedCapabilities[capability].HasValue)
								_supportedCapabilities[capability] = mode;
						}
					}
				}
			}
		}

		private void checkSupportedCapabilities()
		{
			lock (lock_object)
			{
				IsCapabilitiesLoading = true;
			}

			using (var workerThread = new BackgroundWorker())
			{
				DoWorkEventHandler doWorkHandler = null;
				doWorkHandler = (s, e) =>
				{
					// Runs on the worker thread; with no telemetry the completion still marks the
					// cache loaded, so IsTelemetrySupported then returns false.
					_activeTelemetry = _cameraAdapter.Camera.Telemetry;
					if (_activeTelemetry == null)
						return;

					getSupportedCapabilities();
					MaxAllowedPresetNumber = _activeTelemetry.GetMaxPresetsCount();
					((BackgroundWorker)s).DoWork -= doWorkHandler;
				};
				workerThread.DoWork += doWorkHandler;

				RunWorkerCompletedEventHandler workerCompleted = null;
				workerCompleted = (s, e) =>
				{
					bool reload;
					// The reload flag is read and cleared under the lock. On a reload, loaded
					// stays false, the telemetry is cleared and a new load begins, so listeners
					// only hear about a result that no activation change has made stale.
					lock (lock_object)
					{
						reload = _reloadRequested;
						_reloadRequested = false;
						IsCapabilitiesLoaded = !reload;
						IsCapabilitiesLoading = false;
					}

					if (reload)
					{
						_activeTelemetry = null;
						FillActiveTelemetry();
					}
					else
						onRaiseSupportedCapabilitiesChecked();
					((BackgroundWorker)s).RunWorkerCompleted -= workerCompleted;
				};
				workerThread.RunWorkerCompleted += workerCompleted;
				workerThread.RunWorkerAsync();
			}
		}

		private void createEmptyCapabilities()
		{
			// Заполняется хранилище с перечислением допустимых команд
			lock (lock_object)
			{
				// All eight commands start as null, meaning unknown; queries for other
				// capabilities return false.
				_supportedCapabilities = new Dictionary<TelemetryCapability, TelemetryParamMode?>
				{
					{ TelemetryCapability.Stop, null},
					{ TelemetryCapability.PtdHoriz, null},
					{ TelemetryCapability.PtdVert, null},
					{ TelemetryCapability.PtdZoomIn, null},
					{ TelemetryCapability.PtdZoomOut, null},
					{ TelemetryCapability.Presets, null},
					{ TelemetryCapability.PtdAreaZoom, null},
					{ TelemetryCapability.PtdPoint, null}
				};
			}
		}

		private bool isCommandAvailable(TelemetryCapability capability)
		{
			TelemetryParamMode mode;
			// Short-circuits, so with no telemetry TryGetCapabilityMode is reached only through
			// IsTelemetrySupported's own load trigger.
			return IsTelemetrySupported() && TryGetCapabilityMode(capability, out mode);
		}

		private bool queryTelemetryCapability(TelemetryCapability capability, TelemetryParamMode mode, out bool isSupported)
		{
			isSupported = false;
			if (_activeTelemetry == null)
				return false;

			var isSuccess = true;
			try
			{
				Log.Debug("[TelemetryCapabilityCachingService]: Telemetry capability request");
				isSupported = _activeTelemetry.QueryCap(capability, mode);
				Log.Debug("[TelemetryCapabilityCachingService]: Telemetry capability requested: capability - {0}, mode - {1}, result - {2}",
					capability, mode, isSupported);
			}
			catch (ServerUnavailableException exception)
			{
				// An unavailable server clears the cache and raises SupportedCapabilitiesChecked
				// at once from the worker thread. The worker's completion raises it again later.
				Guard.RegisterException(exception, string.Format("[TelemetryCapabilityCachingService] _activeTelemetry.QueryCap({0}, {1}) throw exception ServerUnavailableException", capability, mode));
				isSuccess = false;
				isSupported = false;
				createEmptyCapabilities();
				onRaiseSupportedCapabilitiesChecked();
			}
			catch (Exception exception)
			{
				Guard.RegisterException(exception, string.Format("[TelemetryCapabilityCachingService] _activeTelemetry.QueryCap({0}, {1}) throw exception",
					capability, mode));
				isSuccess = false;
				isSupported = false;
			}

			return isSuccess;
		}

		private void businessLayerProvider_IsActivatedChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
		{
			var telemetry = e.Data as ITelemetry;
			// Only telemetries that belong to this camera invalidate the cache.
			if (telemetry != null && _cameraAdapter.IsTelemetryExist(telemetry.Name))
			{
				bool isLoading;
				lock (lock_object)
				{
					isLoading = IsCapabilitiesLoading;
					if (isLoading)
						_reloadRequested = true;
					// Clears the loaded flag so queries wait for a new load; a load still running
					// is started again when its worker completes.
					IsCapabilitiesLoaded = false;
				}

				if (isLoading)
					return;

				// The telemetry is cleared so that IsTelemetrySupported reports false while the
				// new load runs.
				_activeTelemetry = null;
				FillActiveTelemetry();
			}
		}
	}
}
