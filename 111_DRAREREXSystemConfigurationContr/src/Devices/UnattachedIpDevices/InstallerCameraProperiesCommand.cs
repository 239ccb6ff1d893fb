/*
 * Finishes setting up a newly added camera from discovered-device data: it binds the camera to an
 * archive, copies settable properties from an optional template camera, applies a virtual folder
 * path, saves when anything changed, and then grants role permissions. Execute drives the whole
 * flow, and archive binding always runs first. The binding is either a replication binding from
 * the device's embedded storage, used for the external-archive model when licensing allows, or a
 * direct storage binding of the camera's default video channel. The direct binding can also add a
 * timezone-based recording rule. Template copying covers the camera's own settings, both streaming
 * settings, buffer size and each kind of equipment, pairing components by display id. OnComplete
 * schedules a delayed security update and raises Completed, while OnError and OnFatalError raise
 * Error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.BusinessLayer.Global;
using garvito.ngp.BusinessLayer.Impl;
using garvito.ru.NVRBL;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
	/// <summary>
	/// 	Implements the operation with installer's camera creation: the camera is archived and its properties are set according to template
	/// </summary>
	public class InstallerCameraProperiesCommand : ICommandWithResultNotification
	{
		/// <summary>
		/// Buffering time in milliseconds, set on direct storage bindings only; the replication
		/// binding does not set it.
		/// </summary>
		private const uint DEFAULT_ARCHIVE_BINDING_BUFFERING_TIME_MS = 3000;
		readonly IBusinessLayerProvider _blProvider;
		readonly DiscoveredIpDeviceData _data;
		private readonly ICamera _templateCamera;
		private readonly ICamera _camera;
		private readonly ICameraConfigurationRepository _cameraConfigurationRepository;
		CommonPermissions _permissions;
		/// <summary>
		/// Property names that are never copied from the template, so each camera keeps its own
		/// address, port, names and credentials; this list is checked in addition to the property's
		/// own IsReadOnly flag.
		/// </summary>
		readonly IList<string> _readOnlyPropertyList = new List<string>
		{
			"IPAddress", 
			"IPPort", 
			"DisplayNameShort", 
			"DisplayName", 
			"UseDefaultAuthentication", 
			"Login", 
			"Password", 
		};

#region fields
		/// <summary>
		/// Security manager whose Domain equals the name of the camera host's domain; null when
		/// none matches, which turns off both permission granting and the delayed update in
		/// OnComplete.
		/// </summary>
		readonly ISecurityManager _securityManager;
#endregion
		public InstallerCameraProperiesCommand(ICamera camera, DiscoveredIpDeviceData data, IBusinessLayerProvider blProvider, ICamera templateCamera)
		{
			_camera = camera.ArgumentNotNull("camera");
			_data = data.ArgumentNotNull("data");
			_blProvider = blProvider.ArgumentNotNull("blProvider");
			// Resolved from the service locator and used only by setBufferedSize.
			_cameraConfigurationRepository = ServiceLocator.GetInstance<ICameraConfigurationRepository>();
			// May be null, in which case all template copying, including buffer size, is skipped.
			_templateCamera = templateCamera;

			_securityManager =
				_blProvider.SecurityManagers.FirstOrDefault(
					o => o.Domain == _camera.Host.Domain.Name);
		}

		#region Implementation of ICommand

		public bool EnableTransaction
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Runs Execute synchronously and returns an already completed task; the token is not
		/// checked.
		/// </summary>
		public global::System.Threading.Tasks.Task ExecuteAsync(global::System.Threading.CancellationToken token = default) { Execute(); return global::System.Threading.Tasks.Task.CompletedTask; }

		public void Execute()
		{
			// Archive binding runs whether or not a template camera is given.
			bindCameraToArchive();

			var isAnyParameterChanged = false;
			
			if (_templateCamera != null)
			{
				// Display ids serve as prefixes: removing them from equipment display ids leaves
				// suffixes that can be compared between template and camera.
				var cameraDisplayIdPrefix = _camera.DisplayId;
				var templateDisplayIdPrefix = _templateCamera.DisplayId;

				isAnyParameterChanged = setParametersFromTepmlate(_templateCamera.As<IConfigurable>().GetSettingsSafely(), _camera.As<IConfigurable>().GetSettingsSafely());
				isAnyParameterChanged |= setParametersFromTepmlate(_templateCamera.RegistrationStreamingSettings, _camera.RegistrationStreamingSettings);
				isAnyParameterChanged |= setParametersFromTepmlate(_templateCamera.RepresentaionStreamingSettings, _camera.RepresentaionStreamingSettings);
				// Buffer size is written through the repository and saved on its own, so it does
				// not affect isAnyParameterChanged.
				setBufferedSize(_camera);

				isAnyParameterChanged |= setParametersForCameraEquipment(templateDisplayIdPrefix, _templateCamera.Equipment.Microphones, cameraDisplayIdPrefix, _camera.Equipment.Microphones);
				isAnyParameterChanged |= setParametersForCameraEquipment(templateDisplayIdPrefix, _templateCamera.Equipment.Speakers, cameraDisplayIdPrefix, _camera.Equipment.Speakers);
				isAnyParameterChanged |= setParametersForCameraEquipment(templateDisplayIdPrefix, _templateCamera.Equipment.PTZs, cameraDisplayIdPrefix, _camera.Equipment.PTZs);

				isAnyParameterChanged |= setParametersForCameraEquipment(templateDisplayIdPrefix, _templateCamera.Equipment.IoDeviceChannels, cameraDisplayIdPrefix, _camera.Equipment.IoDeviceChannels);
				// Rays under IO channels and rays held directly by the equipment are concatenated
				// on each side, so a template ray can match a camera ray from either group.
				isAnyParameterChanged |= setParametersForCameraEquipment(templateDisplayIdPrefix, _templateCamera.Equipment.IoDeviceChannels.SelectMany(ch => ch.Rays).Concat(_templateCamera.Equipment.Rays), cameraDisplayIdPrefix, _camera.Equipment.IoDeviceChannels.SelectMany(ch => ch.Rays).Concat(_camera.Equipment.Rays));
				isAnyParameterChanged |= setParametersForCameraEquipment(templateDisplayIdPrefix, _templateCamera.Equipment.IoDeviceChannels.SelectMany(ch => ch.Relays).Concat(_templateCamera.Equipment.Relays), cameraDisplayIdPrefix, _camera.Equipment.IoDeviceChannels.SelectMany(ch => ch.Relays).Concat(_camera.Equipment.Relays));

				isAnyParameterChanged |= setParametersForCameraEquipment(templateDisplayIdPrefix, _templateCamera.Equipment.EmbeddedStorages, cameraDisplayIdPrefix, _camera.Equipment.EmbeddedStorages);

				// Device nodes come from the IP device's equipment rather than the camera's.
				isAnyParameterChanged |= setParametersForCameraEquipment(templateDisplayIdPrefix, _templateCamera.IpDevice.Equipment.DeviceNodes, cameraDisplayIdPrefix, _camera.IpDevice.Equipment.DeviceNodes);
			}

			// The virtual path is applied even when there is no template.
			isAnyParameterChanged |= setVirtualPath(_camera);

			if (isAnyParameterChanged)
			{
				// A single save of the camera's settings happens only when a copy or the folder
				// path reported a change.
				_camera.As<IConfigurable>().GetSettings().Save();
			}
			addCameraPermissions();
		}

		private void addCameraPermissions()
		{
			// Nothing is granted without a matching security manager or when the data carries no
			// permission entries.
			if(_securityManager == null || _data.CommonPermissions.IsNullOrEmpty()) return;

			// Materialised once so the same arrays are reused for every role.
			var ptzList = _camera.Equipment.PTZs.ToArray();
			var micList = _camera.Equipment.Microphones.ToArray();

			// Unrestricted roles are skipped; for each other role, the first permission entry
			// whose RoleId equals the role's Sid is used.
			foreach (var role in _securityManager.Roles.Where(role => !role.IsUnrestricted))
			{
				var actualPermission = _data.CommonPermissions.FirstOrDefault(p => p.RoleId == role.Sid);
				if (actualPermission == null) continue;

				var cameraGuidsToGrant = actualPermission.Camera;
				if (cameraGuidsToGrant.Any())
				{
					// Each GUID is paired with an empty string of equal count, e.g. 3 GUIDs give 3
					// empty strings.
					_camera.SetRolePermissions(role.Sid, cameraGuidsToGrant, Enumerable.Repeat(string.Empty, cameraGuidsToGrant.Length).ToArray());
				}

				var ptzGuidsToGrant = actualPermission.Telemetry;
				if (ptzGuidsToGrant.Any())
				{
					// The same telemetry GUID list is granted on every PTZ of the camera.
					foreach (var ptz in ptzList)
					{
						ptz.SetRolePermissions(role.Sid, ptzGuidsToGrant, Enumerable.Repeat(string.Empty, ptzGuidsToGrant.Length).ToArray());	
					}
				}

				var micsGuidsToGrant = actualPermission.Microphone;
				if (micsGuidsToGrant.Any())
				{
					foreach (var mic in micList)
					{
						mic.SetRolePermissions(role.Sid, micsGuidsToGrant, Enumerable.Repeat(string.Empty, micsGuidsToGrant.Length).ToArray());	
					}
				}
			}
		}

		/// <summary>
		/// For each template component, takes the first target component whose display id, with
		/// every occurrence of targetId removed, equals the template id with every occurrence of
		/// templateId removed. For example, template prefix T1 with T1.mic.0 and camera prefix C5
		/// with C5.mic.0 both reduce to .mic.0. Template components with no match are skipped.
		/// </summary>
		private bool setParametersForCameraEquipment(string templateId, IEnumerable<IFriendlyNamedComponent> templateEquipment, string targetId, IEnumerable<IFriendlyNamedComponent> targetEquipment)
		{
			var updated = false;
			foreach (var component in templateEquipment)
			{
				var foundComponent = targetEquipment.FirstOrDefault(m => m.DisplayId.Value.Replace(targetId, "") == component.DisplayId.Value.Replace(templateId, ""));
				if (foundComponent != null)
				{
					updated = setParametersFromTepmlate(component.As<IConfigurable>().GetSettingsSafely(), foundComponent.As<IConfigurable>().GetSettingsSafely());
				}
			}
			return updated;
		}

		private bool setVirtualPath(ICamera camera)
		{
			// A null or empty path leaves the folder untouched and reports no change.
			if(string.IsNullOrEmpty(_data.VirtualPath)) return false;
			_camera.GetFolderPropertyValue().Value = _data.VirtualPath;
			return true;
		}

		/// <summary>
		/// Discovered device config can determine whether a device replica should be used as device adapter archive <br/>
		/// This function does such archiving
		/// </summary>
		/// <returns>True if archive binding was performed</returns>
		private bool bindExternalStorageReplicaToArchive()
		{
			// Only the first embedded storage is considered; it is enabled and saved before the
			// archive checks, so it stays enabled even when no binding follows.
			var externalStorage = _camera.IpDevice.Equipment.EmbeddedStorages.FirstOrDefault();
			if (externalStorage == null) return false;
			enableExternalStorage(externalStorage);

			var archive = _data.Archive;
			if (archive == null || _data.CameraToArchiveBindingModeItem == null) return false;

			var factory = archive.CreateFactory();
			var dataSource = externalStorage as IArchiveDataSource;
			// A storage that is not an archive data source yields no channels, so the intersection
			// is empty and the method returns false, which makes the caller fall back to direct
			// binding.
			var allChannels = dataSource != null ? dataSource.GetAllChannels() : Enumerable.Empty<string>();
			// Only channels that the camera archives and that the storage also offers are
			// replicated.
			var channelsToArchive = _camera.GetChannelsForArchive().Intersect(allChannels);
			if (!channelsToArchive.Any())
			{
				Log.Warn("[InstallerCameraProperiesCommand]: There are no channels to replicate from source <{0}>", externalStorage.Name);
				return false;
			}

            IArchiveBinding archiveBinding = factory.CreateReplicationArchiveBinding(_camera.Name, externalStorage.Name, channelsToArchive, ArchiveWriteMode.Standard);
            archive.AddBinding(archiveBinding, true);

            // The archive is saved right after the binding is added.
            archive.Save();

            Log.Info("[InstallerCameraProperiesCommand] Source storage <{0}> was bound to archive <{1}>.", externalStorage.Name, archive.Name);
			return true;
		}

        /// <summary>
        /// External archive is designed to store data by activated external storage. <br/>
        /// The following function activates external storage
        /// </summary>
        private void enableExternalStorage(IEmbeddedStorage storage)
		{
			var settings = storage.As<IConfigurable>().GetSettings();
			// Looks up the property named Enabled; the storage settings are saved here
			// independently of the camera's save in Execute.
			var enabledProperty = settings.GetPropertyByName("Enabled");
			settings.PropertiesValue[enabledProperty].Value = true;
			settings.Save();
			Log.Info("[InstallerCameraProperiesCommand] Camera external storage <{0}> is activated ", storage.Name);
    	}

		public event EventHandler Completed;

		public event EventHandler Error;

		#endregion

		#region ICommandWithResultNotification Members

		public void OnComplete()
		{
			if (_securityManager != null)
			{
				// Permission changes made in Execute are pushed through a delayed security
				// configuration update, only when a manager was found.
				_securityManager.UpdateSecurityConfigurationDelayed();
			}
			Completed.Call(this);
		}

		public void OnError(string errorMessage = null)
		{
			// errorMessage is not passed on; Error is raised without it.
			Error.Call(this);
		}

		public void OnFatalError(string errorMessage)
		{
			// Fatal errors are handled exactly like ordinary errors.
			OnError();
		}
		#endregion

		private void setBufferedSize(ICamera camera)
		{
			// Adapters for both cameras are fetched by camera name to read their video buffer
			// settings.
			var templateAdapter = _blProvider.GetCameraAdapter(_templateCamera.Name);
			var templateStorage = _cameraConfigurationRepository.GetVideoBufferSettings(templateAdapter);

			var cameraAdapter = _blProvider.GetCameraAdapter(camera.Name);
			var cameraVideoBufferSettings = _cameraConfigurationRepository.GetVideoBufferSettings(cameraAdapter);
            
			// Saves only when the sizes differ; the save call is not awaited and is scoped to the
			// camera adapter's domain.
			if (cameraVideoBufferSettings.BufferSize != templateStorage.BufferSize)
			{
				cameraVideoBufferSettings.BufferSize = templateStorage.BufferSize;
				_cameraConfigurationRepository.SaveCameraStorageAsync(cameraAdapter.Domain);
			}

		}

		/// <summary>
		/// 	Enumerates properties from template component, sets the same values in camera (if property with the same name is present)
		/// </summary>
		/// <returns>
		///  true if any parameter was changed (it is necessary to save component settings)
		/// </returns>
		private bool setParametersFromTepmlate(ISettings templateSettings, ISettings cameraSettings)
		{
			var updated = false;
			try
			{
				foreach (var pair in templateSettings.PropertiesValue)
				{
					if (!pair.Key.IsReadOnly && !_readOnlyPropertyList.Contains(pair.Key.Name))
					{
						// Properties are matched by Name; when none matches, FirstOrDefault
						// returns a default pair whose Value is null, which the next line skips.
						var target = cameraSettings.PropertiesValue.FirstOrDefault(p => p.Key.Name == pair.Key.Name);
						if (target.Value == null) continue;
						target.Value.Value = pair.Value.Value;
						// Reported as a change even if the copied value equals the existing one.
						updated = true;
					}
				}
			}
			catch (Exception exc)
			{
				// An exception stops copying for this settings pair only; values already set stay,
				// and the flag collected so far is still returned.
				Log.Error(exc, "Copying pramaeters from template component failed.");
			}
			return updated;
		}

		/// <summary>
		/// Binds camera to archive according to camera data settings
		/// </summary>
        private void bindCameraToArchive()
		{
			// Replication is tried only when the model equals ExternalArchive and the license
			// allows it; if it returns false, the direct binding is used instead.
			if (_data.Model == "ExternalArchive" && ServiceLocator.GetInstance<ILicenseTypeService>().IsArchiveReplicationAvailable)
			{
                if (bindExternalStorageReplicaToArchive()) return;
			}

			bindCameraItselfToArchive();
		}

        /// <summary>
        /// Binds camera video source to archive according to camera data settings
        /// </summary>
        private void bindCameraItselfToArchive()
        {
            IArchive archive = _data.Archive;

            if (archive == null || _data.CameraToArchiveBindingModeItem == null)
            {
                return;
            }

            IArchiveBindingFactory factory = archive.CreateFactory();
            // Only the default video channel's access point is passed in to choose the channels
            // for archiving.
            IEnumerable<string> channelsToArchive = _camera.GetChannelsForArchive(_camera.DefaultVideoChannel.ChannelAccessPoint.Yield());

            // The record mode comes from the binding item's Mode, cast to CameraRecordMode and
            // converted.
            IArchiveBinding archiveBinding = factory.CreateStorageArchiveBinding(
                _camera.Name, 
                channelsToArchive,
                CameraRecordModeConverter.Convert((CameraRecordMode)_data.CameraToArchiveBindingModeItem.Mode));

            archiveBinding.BufferingTime = DEFAULT_ARCHIVE_BINDING_BUFFERING_TIME_MS;

            archive.AddBinding(archiveBinding, false);

            archive.Save();

            // An existing default archive is kept; the archive is set only when the camera has
            // none.
            if (_camera.DefaultArchive == null)
            {
                _camera.DefaultArchive = archive;
            }

            // Timezone rules are only added on the direct binding path; a successful replication
            // binding skips them.
            processTimeZoneMode();
        }

        /// <summary>
        /// Builds a rule that records this camera into the archive with zero post-event timeout and
        /// Fps 0, cancelled by a timezone condition at key 0 on the Ending boundary of that
        /// timezone.
        /// </summary>
        private IMacroActionRule createTimeZoneRule(ICamera cam, IArchive archive, Timezone timezone)
        {
            return new MacroActionRule
                    {
                        Action = new RecordMultimediaAction
                        {
                            Camera = cam.Name,
                            Archive = archive.Name,
                            PostEventTimeout = TimeSpan.FromSeconds(0L),
                            Fps = 0
                        },
                        CancelConditions = new Dictionary<ushort, object> { {0,  new TimezoneMacroCondition
                                                {
                                                    TimezoneId = timezone.Id,
                                                    BoundaryCase = TimezonesBoundary.Ending
                                                }}}
                    };
        }

		private void processTimeZoneMode()
		{
			// The binding mode item is non-null here because bindCameraItselfToArchive returns
			// early otherwise; a null timezone means no rule is added.
			var timezone = _data.CameraToArchiveBindingModeItem.Timezone;
			var archive = _data.Archive;
            if (timezone == null) return;

			// The camera's rules for this archive are removed before the new rule is added.
			_camera.RemoveArchiveRules(archive);
			var newRule = createTimeZoneRule(_camera, archive, timezone);

			var macro = _camera.Zone.AutoRules.GetRulesForTimezone(timezone);

            if(macro != null) {
				// The new rule gets the next key after the highest existing one, so keys 0,1,4
				// give 5. A macro with no event rules yet gives key 0.
				var key = (ushort)(macro.EventRules.Keys.Any() ? macro.EventRules.Keys.Max() + 1 : 0);
				macro.EventRules.Add(key, newRule);
				// The extended macro is written back for the same timezone.
				_camera.Zone.AutoRules.SetRulesForTimezone(timezone, macro);
				return;
			}

            // With no macro for the timezone, a new one is created for the camera's zone that runs
            // whether or not the camera is armed. Its condition at key 0 fires on the timezone's
            // Beginning boundary, so recording starts there and the rule's own condition cancels
            // it at Ending.
            macro = new Macro
            {
                Mode = new AutoruleMacroMode
                {
                    Timezone = timezone.Id,
                    OnlyIfArmed = false,
                    Zone = _camera.Name
                },
                Conditions = new Dictionary<ushort, object>(),
                EventRules = new Dictionary<ushort, object>()
            };
            macro.Conditions.Add(0, new TimezoneMacroCondition
            {
                TimezoneId = timezone.Id,
                BoundaryCase = TimezonesBoundary.Beginning
            });

            macro.EventRules.Add(0, newRule);
			_camera.Zone.AutoRules.SetRulesForTimezone(timezone, macro);
		}
    }
}
