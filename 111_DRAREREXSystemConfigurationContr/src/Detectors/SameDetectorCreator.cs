/*
 * Creates on a camera a detector of the same type as a template detector and copies the template's
 * settings into it. CreateAsync runs the work on a background task. That task enqueues a create
 * command and blocks until the camera's detector collection reports the new detector, then
 * enqueues a setup command and blocks again for its result. Handlers running on other threads wake
 * the worker through one shared AutoResetEvent and an error flag. Cancellation or any reported
 * error ends the task with an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ru.MMSS;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Impl;
using System.Collections.ObjectModel;
using System.Linq;
using Norvivio.Bl.Logic;
using ISettings = Drarerex.Ngp.BusinessLayer.Configuration.ISettings;
using MacroActionRule = garvito.ngp.BusinessLayer.MacroActionRule;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
	public class SameDetectorCreator
	{
		private readonly IBusinessLayerProvider _businessLayerProvider;
		private AsyncConfigCommandProcessor _asyncConfigCommandProcessor;
		/// <summary>
		/// Signalled by the create command's error handler, by the matching collection-change
		/// notification and by the setup command's result; being auto-reset, each Set releases
		/// exactly one wait().
		/// </summary>
		private readonly AutoResetEvent _eventWait = new AutoResetEvent(false);
		/// <summary>
		/// Set to true by the create error handler, and overwritten with the outcome by
		/// processCommandResult; it is checked after each wait.
		/// </summary>
		private bool _error;
		private CancellationToken _token;
		private CreateDetectorCommand _createDetectorCommand;
		private IDetector2 _detector;
		private IDetector2 _templateDetector;
		


		public SameDetectorCreator(IDetector2 templateDetector, ICamera camera, 
			IBusinessLayerProvider blProvider, AsyncConfigCommandProcessor asyncConfigCommandProcessor)
		{
			_asyncConfigCommandProcessor = asyncConfigCommandProcessor;
			_businessLayerProvider = blProvider;
			_templateDetector = templateDetector;
			Camera = camera;
		}

		public string CameraName
		{
			get { return Camera.Name; }
		}

		public ICamera Camera { get; private set; }

		/// <summary>
		/// The token is kept for wait(); if it is already cancelled, StartNew does not run the work
		/// and the returned task is cancelled.
		/// </summary>
		public Task CreateAsync(CancellationToken token)
		{
			_token = token;
			
			return Task.Factory.StartNew(createAndSetupMotionDetector, token, TaskCreationOptions.None, TaskScheduler.Default);
		}

		private void createAndSetupMotionDetector()
		{
			// Subscribing before the create command is enqueued keeps the add notification from
			// arriving unobserved; the finally block detaches the handler even when wait() throws.
			Camera.Detectors.CollectionChanged += processDetectorCreation;

			try
			{
				createDetector();
				wait();
			}
			finally
			{
				Camera.Detectors.CollectionChanged -= processDetectorCreation;
			}

			// Reached only when the first wait ended without cancellation or error; setup runs
			// only if a detector was recorded.
			if (_detector != null)
			{
				createDetectorSetupCommand();
				wait();
			}
		}

		private void createDetector()
		{
			// The detector is requested with the template unit's type name, so it is of the same
			// kind as the template.
			_createDetectorCommand = new CreateDetectorCommand(Camera, new[] { _templateDetector.Unit.GetTypeName() });
			// Only errors are handled here because success is recognised through the camera's
			// collection change instead of a completion event.
			_createDetectorCommand.Error += (s, e) =>
			{
				_error = true;
				_eventWait.Set();
			};
			_asyncConfigCommandProcessor.Enqueue(_createDetectorCommand);
		}

		private void createDetectorSetupCommand()
		{
			var cmd = new SameDetectorSetupCommand(_detector, _templateDetector);
			// Completion and error both go to processCommandResult, which records the outcome and
			// releases the second wait.
			cmd.Completed += (s, e) => { processCommandResult(true); };
			cmd.Error += (s, e) => { processCommandResult(false); };

			_asyncConfigCommandProcessor.Enqueue(cmd);
		}

		private void processCommandResult(bool success)
		{
			_error = !success;
			_eventWait.Set();
		}

		private void processDetectorCreation(object sender, CollectionChangeEventArgs e)
		{
			// Until the create command exposes a uid, every notification is ignored by the checks
			// below.
			var uid = _createDetectorCommand != null ? _createDetectorCommand.DetectorUid : null;
			// Assigned before the checks, so it holds the element of the latest notification even
			// when that notification is rejected.
			_detector = e.Element as IDetector2;

			if (e.Action != CollectionChangeAction.Add) return;
			if(string.IsNullOrEmpty(uid)) return;
			if (_detector == null) return;
			// A detector counts as the new one only when its Name contains the command's uid as a
			// substring.
			if (!_detector.Name.Contains(uid)) return;
			
			// Once matched, a detector-add audit event is written for the camera's domain before
			// the waiting thread is released.
			var namingService = ServiceLocator.GetInstance<IObjectNamingService>();
			ServiceLocator.GetInstance<IBusinessLayerProvider>().AuditJournalServices.
				 ForDomainOnly(Camera.Host.Domain.Name, o => o.AddEvent(o.AuditEventFactory.CreateDetectorAddEvent(namingService.GetDisplayName(_detector), 
						namingService.GetDisplayName(Camera), Camera.Host.GetDisplayName())));

			_eventWait.Set();
		}

		private void wait()
		{
			// Cancellation is checked before the error flag, so a cancelled run ends as cancelled
			// even if an error was also reported.
			WaitHandle.WaitAny(new[] { _token.WaitHandle, _eventWait });
			_token.ThrowIfCancellationRequested();
			throwIfErrorOccurred();
		}
		
		private void throwIfErrorOccurred()
		{
			if (_error)
			{
				// The exception has no message; thrown inside the task, it leaves the task
				// returned by CreateAsync faulted.
				throw new Exception();
			}
		}
	}

	public class SameDetectorSetupCommand : ICommandWithResultNotification
	{
		readonly IDetector2 _template;
		/// <summary>
		/// Names skipped when copying, in addition to every property the template marks read-only.
		/// </summary>
		string[] _readonlyProperties = new [] { "Source", "DataSupplier", "DisplayId", "Guid" };

		public SameDetectorSetupCommand(IDetector2 detector, IDetector2 template)
		{
			Detector = detector;
			_template = template;
		}
		#region ICommand Members

		public bool EnableTransaction { get { return true; } }
		/// <summary>
		/// Execute runs synchronously here, so its exceptions are thrown from ExecuteAsync itself
		/// instead of being stored in the returned task.
		/// </summary>
		public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }
		public event EventHandler Completed;
		public event EventHandler Error;

		#endregion
		#region Properties
		
		public IDetector2 Detector { get; private set; }
		public string CameraName
        {
          get { return Detector.Camera.Name; }
        }
		
		#endregion
		#region Execute

		public void Execute()
		{
			setParametersFromTepmlate(_template.GetSettingsSafely(), Detector.GetSettingsSafely());
		}

		private void copyMacros()
		{
			var auditServices = ServiceLocator.GetInstance<IBusinessLayerProvider>().AuditJournalServices;
            var objectNamingService = ServiceLocator.GetInstanceOrDefault<IObjectNamingService>();
			var macroName = $"{objectNamingService.GetDisplayName(Detector.Camera)}: {objectNamingService.GetDisplayName(Detector)}";
			var domain = Detector.Camera.Host.Domain;
			var storage = ServiceLocator.GetInstance<IBusinessLayerProvider>().ConfigurationStorages.FirstOrDefault(s => s.Domain == domain.Name);
			if (storage != null)
			{
				storage.SetMacros(macros =>
					{
						var macro = macros.Values.Where(m => m.Mode.IsAutorule).FirstOrDefault(m => m.Mode.Autorule.ZoneAp == _template.Camera.Name);
						if (macro == null) return;
						var clonedMacro = macro.Clone();
						clonedMacro.Guid = Guid.NewGuid().ToString();
						clonedMacro.Mode.Autorule.ZoneAp = Detector.Camera.Name;					
						clonedMacro.Name = macroName;
						var cond = clonedMacro.Conditions.Values.Select(c => c.Detector).FirstOrDefault(d => d != null);
						if (cond != null)
							cond.SourceAp = Detector.Events.First().EventSupplierName;
						
						macros[clonedMacro.Guid] = clonedMacro;
					});
			}

			var macroInfo = new AuditEventFactory.MacroInfo { Detector = objectNamingService.GetDisplayName(Detector), Device = objectNamingService.GetDisplayName(Detector.Camera), Host = objectNamingService.GetDisplayName(Detector.Camera.Host) };
            auditServices.ForDomainOnly(Detector.Camera.Host.Domain.Name, o =>
                {
                    o.AddEvent(auditServices.First().AuditEventFactory.CreateMacroEvent(macroInfo, false));
                });
		}

		#endregion
		#region setParametersFromTepmlate
		
        private void setParametersFromTepmlate(ISettings templateSettings, ISettings detectorSettings)
		{
			foreach (var pair in templateSettings.PropertiesValue)
			{
				// A template property is copied only when it is writable and its name is not in
				// _readonlyProperties.
				if (!pair.Key.IsReadOnly && !_readonlyProperties.Contains(pair.Key.Name))
				{
					// The target is matched by property name, and only its inner Value is
					// overwritten, so the detector keeps its own property objects.
					detectorSettings.PropertiesValue.FirstOrDefault(p => p.Key.Name == pair.Key.Name).Value.Value = pair.Value.Value;
				}
			}

			// VMDA registration happens before the save, so the detector settings are saved once,
			// after all values are copied.
			registerVmdaSourceIfRequired(detectorSettings);
			detectorSettings.Save();
		}

		private void registerVmdaSourceIfRequired(ISettings detectorSettings)
		{
			var camera = Detector.Camera;
			var vmdaArchive = camera.Host.VmdaDatabases.FirstOrDefault();
			// Only the host's first VMDA database is used, and only when the copied settings have
			// ShouldWriteVmdaData set to true.
			if (vmdaArchive != null && detectorSettings.GetPropertyValue<bool>("ShouldWriteVmdaData"))
			{
				var vmdaSettings = vmdaArchive.GetSettings();
				try
				{
					// A LicenseRestrictionException from this block is swallowed, so the detector
					// settings are still saved afterward.
					var source = camera.GetSourceFor(Detector);
					vmdaSettings.GetPropertyValue<ObservableCollection<string>>("Sources").Add(source.Name);
					vmdaSettings.Save();
				}
				catch (LicenseRestrictionException)
				{
				}
			}
		}
		#endregion
		#region implementation of ICommandWithResultNotification

		public void OnComplete() 
		{
			Completed.Call(this);
		}

		public void OnError(string errorMessage = null)
		{
			Error.Call(this);
		}

		/// <summary>
		/// The message is ignored and the same Error event as OnError is raised, so
		/// SameDetectorCreator treats both as failure.
		/// </summary>
		public void OnFatalError(string errorMessage)
		{
			OnError();
		}

        #endregion

		#region createMacro

		private DetectorMacroCondition createCondition(IDetector2Event detectorEvent, Norvivio.Bl.Events.DetectorEvent.Types.AlertState state)
		{
			return new DetectorInfo(null, null, detectorEvent).CreateCondition(state);
		}

		private IMacroActionRule createMacroRule(string cameraName, string archiveName, IDetector2Event detectorEvent)
		{
			var result = new MacroActionRule
			{

				Action = new RecordMultimediaAction {Camera = cameraName, Archive = archiveName, Fps = 0},
				CancelConditions = new Dictionary<ushort, object>
					{
						{ 0, createCondition(detectorEvent, Norvivio.Bl.Events.DetectorEvent.Types.AlertState.SignalOn) }
					}
			};                      
			return result;
		}
		#endregion
	}
}
