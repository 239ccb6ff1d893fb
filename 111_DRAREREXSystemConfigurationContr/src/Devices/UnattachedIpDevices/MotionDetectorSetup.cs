/*
 * Builds the configuration that links a detector to a camera: it keeps the detector unit, the
 * camera name and the discovered device data, and makes a macro that records the camera to the
 * device's archive while the detector's first event is active. It also exposes a task that
 * completes only when SetResult is called, so a caller can await RunAsync until the outcome is
 * reported.
 */
using System.Linq;
using System.Threading.Tasks;

using Norvivio.Bl.Events;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
	/// <summary>
	/// Конфигурация датчика движения.
	/// </summary>
	public partial class MotionDetectorSetup
	{
		#region Fields

		/// <summary>
		/// Passed as MinPrerecordMs, so each recording also keeps the 3000 ms before the alert
		/// began.
		/// </summary>
		private const int ARCHIVE_DEFAULT_BUFFERING_TIME_MS = 3000;
		private readonly IUnitTypeDescriptor _detectorUnit;
		private readonly DiscoveredIpDeviceData _data;
		/// <summary>
		/// RunAsync and SetResult share this source: the first hands out its task, and the second
		/// completes it.
		/// </summary>
		private readonly TaskCompletionSource<bool> _tcs = new TaskCompletionSource<bool>();

		#endregion
		#region Properties

		/// <summary>
		/// Название детектора.
		/// </summary>
		public string DetectorName => _detectorUnit.AccessPoint;

		/// <summary>
		/// Имя камеры(на детекторе) для настройки.
		/// </summary>
		public string CameraName { get; }

		#endregion
		#region Constructor

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="detectorUnit">Детектор.</param>
		/// <param name="cameraName">Имя камеры для настройки.</param>
		/// <param name="data">Данные обнаруженного устройства.</param>
		public MotionDetectorSetup(IDetectorUnitTypeDescriptor detectorUnit, string cameraName, DiscoveredIpDeviceData data)
		{
			_detectorUnit = detectorUnit;
			// Data must be non-null because CreateMotionDetectorMacro reads its archive name.
			_data = Guard.ArgumentNotNull(data, nameof(data));
			CameraName = cameraName;
		}

		#endregion
		#region Methods

		/// <summary>
		/// Выполнить настройку датчика движения.
		/// </summary>
		public Task RunAsync()
		{
			// Starts no work and returns the same task on every call; it finishes when SetResult
			// runs.
			return _tcs.Task;
		}

		public void SetResult(bool success)
		{
			// TaskCompletionSource.SetResult throws InvalidOperationException if the task already
			// has a result, so this can succeed once per instance.
			_tcs.SetResult(success);
		}

		/// <summary>
		/// Создать макрос.
		/// </summary>
		/// <param name="detector">Детектор.</param>
		/// <param name="camera">Камера.</param>
		public MacroConfig CreateMotionDetectorMacro(IDetector detector, ICameraAdapter camera)
		{
			// With display names "Cam" and "Motion", the macro is named "Cam: Motion".
			var name = $"{camera.DisplayIdWithName}: {_detectorUnit.DisplayIdWithName}";
			// mode
			var mode = new MacroMode
			{
				Enabled = true,
        Autorule = new MacroModeAutorule
				{
					ZoneAp = CameraName,
				}
			};

			//conditions
			var macro = new MacroConfig
			{
				Guid = global::System.Guid.NewGuid().ToString(),
				Name = name,
				Mode = mode
			};
			// First() throws InvalidOperationException for a detector with no events, and only
			// this event drives both the start and the cancel condition.
			var detectorEvent = detector.Events.First();
			var cond = createCondition(detectorEvent, DetectorEvent.Types.AlertState.Began);
			macro.Conditions[0] =
				new MacroCondition
				{
					Detector = cond,
				};
			// rule / action
			var macroRule = createMacroRule(CameraName, _data.Archive.Name, detectorEvent);
			// The action records CameraName, not the passed camera, which here only contributes to
			// the macro name.
			macro.Rules[0] = new MacroRule
			{
				Action = macroRule,
			};
			return macro;
		}

		private DetectorMacroCondition createCondition(
			IDetectorEvent detectorEvent, DetectorEvent.Types.AlertState state)
		{
			var cond = new DetectorMacroCondition
			{
				EventType = detectorEvent.Name,
				SourceAp = detectorEvent.EventSupplierName,
				State = state
			};
			return cond;
		}

		private MacroActionRule createMacroRule(string cameraName, string archiveName, IDetectorEvent detectorEvent)
		{
			var action = new Norvivio.Bl.Logic.Action
			{
				WriteArchive = new WriteArchiveAction
				{
					Camera = cameraName,
					Archive = archiveName,
					Fps = 0,
					MinPrerecordMs = ARCHIVE_DEFAULT_BUFFERING_TIME_MS
				}
			};
			// The cancel condition uses the same event in the Ended state, so recording stops when
			// the alert that started it ends.
			var rule = new MacroActionRule
			{
				Action = action,
				CancelConditions =
				{
					[0] = new MacroCondition
					{
						Detector = createCondition(detectorEvent, DetectorEvent.Types.AlertState.Ended)
					}
				}
			};
			return rule;
		}
		#endregion
	}
}
