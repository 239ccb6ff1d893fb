/*
 * Lets the user pick the audio input device, stored as AudioSourceId in the UI configuration
 * storage. The editor's device list is filled in the background from the business layer's audio
 * input devices, with a "not selected" entry always first, and is refreshed whenever the device
 * service reports a change to its device collection. Selecting a device marks the object Changed.
 * Saving writes the selected id, and cancelling restores the selection from storage. AudioDevice
 * is the simple value type shown in that list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Win32;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.LocalizableResources;
using IConfigurationStorage = DRAREREX.Framework.UI.Utility.IConfigurationStorage;


namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
	public class AudioParametersConfigurableObject : BaseGeneralSettingsConfigurableObject<object>
	{
		private AudioParametersEditor _editor;
		private readonly IConfigurationStorage _configurationStorage;
		private readonly IBusinessLayerProvider _blProvider;
		private readonly INewDeviceService _newDeviceService;
		/// <summary>
		/// Cancelled in Dispose so that a device-list load that has not finished does not go on to
		/// touch the editor.
		/// </summary>
		private readonly CancellationTokenSource _cancellationToken;

		private AudioParametersConfigurableObject(object businessObject, IConfigurationManager configurationManager)
			: base(businessObject, StringResources.AudioParametersEditor_Caption, DisplayableObjectType.AudioParameters, configurationManager)
		{
			_configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
			_blProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
			_cancellationToken = new CancellationTokenSource();
			_newDeviceService = ServiceLocator.GetInstance<INewDeviceService>();
			_newDeviceService.DeviceCollectionChanged += deviceService_DeviceCollectionChanged;
		}

		public static AudioParametersConfigurableObject Create()
		{
			var mainConfigurationManager = ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager;
			var businessObject = new object();

			return new AudioParametersConfigurableObject(businessObject, mainConfigurationManager);
		}

		public override async Task SaveChanges()
		{
			if (_editor == null) return;

			// Stores -1 when nothing is selected; AudioDevice.Empty also carries -1, so choosing
			// the "not selected" entry stores the same value.
			_configurationStorage.AudioSourceId = (_editor.SelectedDevice == null) ? -1 : _editor.SelectedDevice.Id;
			_configurationStorage.Save();

			EditingStatus = EditingStatus.Unchanged;
		}

		public override void CancelChanges()
		{
			selectCurrentAudioSource();

			EditingStatus = EditingStatus.Unchanged;
		}

		protected override BaseGeneralSettingsEditor CreateEditor()
		{
			_editor = new AudioParametersEditor();
			_editor.SelectedDeviceChanged += editor_SelectedDeviceChanged;
			fillSourcesAsync(true);
			return _editor;
		}

		public override void Dispose()
		{
			if (_editor != null)
			{
				_editor.SelectedDeviceChanged -= editor_SelectedDeviceChanged;
			}

			base.Dispose();

			_cancellationToken.Cancel();
			_newDeviceService.DeviceCollectionChanged -= deviceService_DeviceCollectionChanged;
		}

		/// <summary>
		/// Matches the stored id against the loaded sources: a stored -1 selects the Empty entry at
		/// the head of the list, and an id that is no longer present leaves no device selected.
		/// </summary>
		private void selectCurrentAudioSource()
		{
			if (_editor == null) return;

			// Detached while restoring the selection so that programmatic selection does not mark
			// the object Changed.
			_editor.SelectedDeviceChanged -= editor_SelectedDeviceChanged;
			_editor.SelectedDevice = _editor.AudioSources.FirstOrDefault(dev => dev.Id == _configurationStorage.AudioSourceId);
			_editor.SelectedDeviceChanged += editor_SelectedDeviceChanged;
		}

		/// <summary>
		/// Builds the list on the default scheduler and applies it on CallHelper.MainTaskScheduler.
		/// The continuation runs only if loading ran to completion and the token has not been
		/// cancelled. Because exceptions are caught and logged, a failed load still yields a list
		/// holding just Empty. The stored source is re-selected only when the argument is true,
		/// which is the case for the call from CreateEditor.
		/// </summary>
		private void fillSourcesAsync(bool selectFirstSourceByDefault = false)
		{
			// ReSharper disable once AssignNullToNotNullAttribute
			Task.Factory.StartNew(() =>
				{
					var sources = new List<IAudioDevice> { AudioDevice.Empty };
					try
					{
						var microphones = _blProvider.RootCollection.MainRoot.Root.AudioInputDevices;
						sources.AddRange(microphones.Select(deviceInfo => new AudioDevice(deviceInfo.Name, deviceInfo.DeviceId, deviceInfo.IsDefaultInput)));
					}
					catch (Exception exc)
					{
						Log.Error(exc, "An exception occurred while loading audio input devices.");
					}
					return sources;
				},
				_cancellationToken.Token, TaskCreationOptions.None, TaskScheduler.Default)
				.ContinueWith(task =>
				{
					_editor.AudioSources = task.Result;
					if (selectFirstSourceByDefault) selectCurrentAudioSource();
				}, _cancellationToken.Token, TaskContinuationOptions.OnlyOnRanToCompletion, CallHelper.MainTaskScheduler);
		}

		private void editor_SelectedDeviceChanged(object sender, EventArgs e)
		{
			EditingStatus = EditingStatus.Changed;
		}

		private void deviceService_DeviceCollectionChanged(object sender, EventArgs e)
		{
			// Device changes before the editor exists are ignored; the first list is loaded in
			// CreateEditor.
			if (_editor != null)
			{
				fillSourcesAsync();
			}
		}
	}

	/// <summary>
	/// Immutable device entry; ToString returns Name so list controls display the device name.
	/// </summary>
	public class AudioDevice : IAudioDevice
	{
		public static AudioDevice Empty { get; } = new AudioDevice(StringResources.AudioParametersEditor_NotSelected, -1, false);

		public AudioDevice(string name, int id, bool isDefault)
		{
			Name = name;
			Id = id;
			IsDefault = isDefault;
		}

		public bool IsDefault { get; private set; }
		public string Name { get; private set; }
		public int Id { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
