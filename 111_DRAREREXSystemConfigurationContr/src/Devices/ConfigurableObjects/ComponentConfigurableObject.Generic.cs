/*
 * Presents a component attached to a camera or IP device as an editable configuration object: it
 * loads the component's settings into a property descriptor, saves or reverts them, and records
 * audit events. Creating the descriptor goes through the overridable CreateDescriptor. When the
 * result is a ChildComponentOfCameraTypeDescriptor, the object subscribes to its
 * SelectedCameraChanged event, which moves this object under the configurable object of the newly
 * chosen camera. Applying saves the settings first and then relinks the component to the selected
 * camera. Cancelling reverts the settings and resets the selection to the original parent.
 * OnRemoteSettingsReceived discards the descriptor and the settings so that both are rebuilt from
 * fresh data.
 */
using System.Threading.Tasks;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using Norvivio.Bl.Events;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
	public abstract class ComponentConfigurableObject<T> : BaseConfigurableObject<T>, IComponentConfigurableObject where T : class, IFriendlyNamedComponent
	{
		#region Base members

		/// <summary>
		/// Filled by CreateDescriptorBy and cleared by OnRemoteSettingsReceived. CancelChanges and
		/// ProcessApplyChanges skip their settings work while this is null.
		/// </summary>
		protected Drarerex.Ngp.BusinessLayer.Configuration.ISettings ComponentSettings;

		/// <summary>
		/// Assigned only when the created descriptor casts to ChildComponentOfCameraTypeDescriptor;
		/// it is the source of the SelectedCameraChanged subscription, which Dispose and
		/// OnRemoteSettingsReceived remove.
		/// </summary>
		private ChildComponentOfCameraTypeDescriptor _componentTypeDescriptor;

		/// <summary>
		/// Set only while CancelChanges resets the selected camera, so that the resulting
		/// SelectedCameraChanged does not request a rebuild of the object tree.
		/// </summary>
		private bool _supressObjectTreeReinitialize;

		/// <summary>
		/// Configurable object of the currently selected camera, or of a matching channel under it;
		/// kept so its EditingStatusChanged handler can be detached when the selection changes
		/// again.
		/// </summary>
		private IConfigurableObject _selectedCameraConfigurableObject;

		#endregion


		#region Constructors

		protected ComponentConfigurableObject(T component, DisplayableObjectType displayableObjectType, IDeviceComponent parentCamera)
			: base(component, component.GetDisplayIdSafely(), component.DisplayNameOrDefault(), displayableObjectType)
		{
			// A camera is kept as given, an IEquipmentEventComponent is replaced by its
			// ServiceComponent, and any other component, including null, is stored unchanged.
			ParentCamera = parentCamera is ICamera
				? parentCamera
				: parentCamera is IEquipmentEventComponent ? ((IEquipmentEventComponent)parentCamera).ServiceComponent : parentCamera;
		}

		#endregion

		#region Overrides
		public override void Dispose()
		{
			// The descriptor's event holds a reference to this object, so the handler is removed
			// before base disposal.
			if (_componentTypeDescriptor != null)
			{
				_componentTypeDescriptor.SelectedCameraChanged -= componentTypeDescriptor_SelectedCameraChanged;
			}

			base.Dispose();
		}

		#endregion

		#region IComponentConfigurableObject Members

		public IDeviceComponent ParentCamera { get; private set; }

		/// <summary>
		/// Write-only; the value reaches the descriptor only when it is a
		/// ChildComponentOfCameraTypeDescriptor, and is silently dropped otherwise.
		/// </summary>
		public ICamera SelectedCamera
		{
			set
			{
				ChildComponentOfCameraTypeDescriptor cameraDescriptor;
				if (Descriptor.TryCast(out cameraDescriptor))
				{
					cameraDescriptor.SelectedCamera = value;
				}
			}
		}

		#endregion

		#region Overriden
		public override void CancelChanges()
		{
			// With no settings or no pending changes there is nothing to revert, and
			// base.CancelChanges is skipped as well.
			if (ComponentSettings == null || CurrentState != ConfigurableObjectState.ChangesPending)
			{
				return;
			}

			try
			{
				if (ComponentSettings.IsPersistent && ComponentSettings.IsModified)
				{
					ComponentSettings.Update();
				}

				if (_componentTypeDescriptor != null && _componentTypeDescriptor.SelectedCamera != null)
				{
					// Assigning SelectedCamera raises SelectedCameraChanged; the flag keeps that
					// handler from requesting a tree rebuild, and finally clears it even if the
					// setter throws.
					_supressObjectTreeReinitialize = true;
					try
					{
						// Restores the original parent; when the parent is not an ICamera this
						// assigns null.
						_componentTypeDescriptor.SelectedCamera = _componentTypeDescriptor.ParentCamera as ICamera;
					}
					finally
					{
						_supressObjectTreeReinitialize = false;
					}
				}
			}
			catch (Exception ex)
			{
				Guard.RegisterException(ex, "[ComponentConfigurableObject] Unable to update configuration.");
				// On failure the object stays in ChangesPending and base.CancelChanges is not
				// reached, so the panel still shows unsaved changes.
				CurrentState = ConfigurableObjectState.ChangesPending;
				return;
			}

			base.CancelChanges();
		}

		protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
			if (ComponentSettings != null && CurrentState == ConfigurableObjectState.ChangesPending)
			{
				try
				{
					if (ComponentSettings.IsPersistent && ComponentSettings.IsModified)
					{
						// Audit events are built before Save is called on the settings.
						addAuditEvent();
						ComponentSettings.Save();
						RemoteSettingsRequestRequired = true;
					}

					// Runs even when no setting was modified, because a changed camera selection
					// alone can require a relink; the method checks the descriptor's own modified
					// state.
					relinkComponentToCameraIfNeeded();
				}
				catch (Exception ex)
				{
					// The error is registered and swallowed, so base.ProcessApplyChanges still
					// runs.
					Guard.RegisterException(ex, "[ComponentConfigurableObject] Unable to save configuration.");
				}
			}

			await base.ProcessApplyChanges(progressTracker);
		}

		/// <summary>
		/// Chooses the audit factory by Type; any type outside these five cases writes no events.
		/// One event is added per modified property, with the parent camera short name and host
		/// name empty when there is no parent camera.
		/// </summary>
		private void addAuditEvent()
		{
			string deviceName = DisplayName;
			string parentCameraName = ParentCamera == null ? string.Empty : NamingService.GetShortDisplayName(ParentCamera);
			string parentHostName = ParentCamera == null ? string.Empty : ParentCamera.Host.GetDisplayName();
			Func<AuditEventFactory.Setting, string, string, string, AuditEvent> createAuditEvent;

			switch (Type)
			{
				case DisplayableObjectType.RelaySetup:
					createAuditEvent = AuditEventFactory.CreateRelaySetupEvent;
					break;
				case DisplayableObjectType.RaySetup:
					createAuditEvent = AuditEventFactory.CreateRaySetupEvent;
					break;
				case DisplayableObjectType.MicrophoneSetup:
					createAuditEvent = AuditEventFactory.CreateMicrophoneSetupEvent;
					break;
				case DisplayableObjectType.TelemetrySetup:
					createAuditEvent = AuditEventFactory.CreateTelemetrySetupEvent;
					break;
				case DisplayableObjectType.SpeakerSetup:
					createAuditEvent = AuditEventFactory.CreateSpeakerSetupEvent;
					break;
				default:
					return;
			}

			foreach (var setting in GetModifiedPropertiesNamesAndValues())
			{
				AddAuditEvent(createAuditEvent(setting, deviceName, parentCameraName, parentHostName));
			}
		}


		/// <summary>
		/// The passed name is ignored; the name is recomputed from the business object, and nothing
		/// changes when NamingService is null.
		/// </summary>
		protected override void ProcessNewDisplayName(string newDisplayName)
		{
			if (NamingService != null)
			{
				DisplayName = NamingService.GetDisplayName(BusinessObject);
			}
		}

		protected override IBaseObjectDescriptor CreateDescriptorBy(string name)
		{
			// A null result means the component exposes no settings, and no descriptor is created.
			ComponentSettings = BusinessObject.As<IConfigurable>().GetSettingsSafely();
			if (ComponentSettings == null)
			{
				return null;
			}

			return createTypeDescriptor();
		}

		private IBaseObjectDescriptor createTypeDescriptor()
		{
			IBaseObjectDescriptor descriptor = CreateDescriptor(ParentCamera);

			// Only a ChildComponentOfCameraTypeDescriptor gets the selection handler; other
			// descriptors leave camera switching unsupported.
			if (descriptor.TryCast(out _componentTypeDescriptor))
			{
				_componentTypeDescriptor.SelectedCameraChanged += componentTypeDescriptor_SelectedCameraChanged;
			}

			return descriptor;
		}

		/// <summary>
		/// Subclasses override this to supply their own descriptor type; the argument is always
		/// ParentCamera.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "False positive.")]
		protected virtual IBaseObjectDescriptor CreateDescriptor(IDeviceComponent parentCamera)
		{
			return ChildComponentOfCameraTypeDescriptor.Create(ComponentSettings, parentCamera);
		}

		/// <summary>
		/// Detaches from the previous camera object before looking up the new one. If the lookup
		/// yields null the field is cleared and nothing is attached; otherwise this object is added
		/// as that camera object's child.
		/// </summary>
		private void componentTypeDescriptor_SelectedCameraChanged(object sender, EventArgs e)
		{
			if (_selectedCameraConfigurableObject != null)
			{
				_selectedCameraConfigurableObject.EditingStatusChanged -= selectedCamera_StateChanged;
			}

			_selectedCameraConfigurableObject = getConfigurableObject(_componentTypeDescriptor.SelectedCamera);

			if (_selectedCameraConfigurableObject == null)
			{
				return;
			}

			_selectedCameraConfigurableObject.AddChild(this);
			_selectedCameraConfigurableObject.EditingStatusChanged += selectedCamera_StateChanged;

			if (!_supressObjectTreeReinitialize)
			{
				OnReinitializeObjectTreeRequested(this);
			}
		}

		private IConfigurableObject getConfigurableObject(IDeviceComponent component)
		{
			// Looks up the item for the component under the nearest ancestor of type Camera.
			IConfigurableObject configurable = GetParentOfType(DisplayableObjectType.Camera).TryToGetItemBy(component);

			// For relays and rays, the first Channel child whose DisplayId text is contained in
			// this component's DisplayId value is preferred, else the camera object itself. For
			// example, a value of "12" matches channels "1" and "2", and the first in child order
			// wins.
			if (Type == DisplayableObjectType.RelaySetup || Type == DisplayableObjectType.RaySetup)
			{
				return configurable.Children.Where(c => c.Type == DisplayableObjectType.Channel)
					.FirstOrDefault(c => BusinessObject.DisplayId.Value.Contains(c.DisplayId.ToString())) ?? configurable;
			}

			return configurable;
		}

		private void selectedCamera_StateChanged(object sender, EventArgs e)
		{
			// Once the selected camera's object leaves ChangesPending, for instance after being
			// applied or cancelled, the selection is reset to the original parent.
			if (_selectedCameraConfigurableObject.CurrentState != ConfigurableObjectState.ChangesPending)
			{
				SelectedCamera = ParentCamera as ICamera;
			}
		}

		/// <summary>
		/// Returns early when there is no camera descriptor, when it is unmodified, when nothing is
		/// selected, or when the selected device has the same Name as the parent. Comparing by Name
		/// means a same-named device counts as no move.
		/// </summary>
		private void relinkComponentToCameraIfNeeded()
		{
			if (_componentTypeDescriptor == null || !_componentTypeDescriptor.IsModified())
			{
				return;
			}

			var selectedCamera = _componentTypeDescriptor.SelectedCamera;
			var parentCamera = _componentTypeDescriptor.ParentCamera as ICamera;
			var tempIpDevice = _componentTypeDescriptor.ParentCamera as IIpDevice;
			if (selectedCamera == null || (_componentTypeDescriptor.ParentCamera != null && _componentTypeDescriptor.ParentCamera.Name.Equals(selectedCamera.Name)))
			{
				return;
			}

			try
			{
				if (parentCamera != null)
				{
					// The archive-binding hooks run only for camera parents and targets, never for
					// plain IP devices.
					parentCamera.Host.DeleteLink(parentCamera, BusinessObject);
					RemoveChannelFromArchiveBindings(parentCamera);
				}
				else if (tempIpDevice != null)
				{
					try
					{
						tempIpDevice.Host.DeleteLink(tempIpDevice, BusinessObject);
					}
					catch (Exception exp)
					{
						// A failed unlink from an IP device is only logged, so the new link is
						// still added.
						Log.Error(exp, "Cannot delete link from ip device {0} to {1}", tempIpDevice.Name, BusinessObject.Name);
					}
				}

				var camera = selectedCamera as ICamera;
				var ipDevice = selectedCamera as IIpDevice;
				if (camera != null)
				{
					camera.Host.AddLink(camera, BusinessObject);
					AddChannelToArchiveBindings(camera);
				}
				else if (ipDevice != null)
				{
					ipDevice.Host.AddLink(ipDevice, BusinessObject);
				}

				// Saves modified settings of the old parent's IP device, and then of the new
				// camera's IP device, so both ends of the moved link are persisted.
				var settings = (parentCamera == null ? _componentTypeDescriptor.ParentCamera as IIpDevice : parentCamera.IpDevice).GetSettingsSafely();
				if (settings != null && settings.IsModified)
				{
					settings.Save();
				}

				if (camera != null)
				{
					settings = camera.IpDevice.GetSettingsSafely();
					if (settings != null && settings.IsModified)
					{
						settings.Save();
					}
				}

				// Set only after the whole relink succeeds; on an exception the failure is logged
				// and the state is left as it was.
				CurrentState = ConfigurableObjectState.ChangesApplied;
			}
			catch (Exception exp)
			{
				Log.Error(exp, "Cannot relink component {0} to device {1}", BusinessObject.Name, selectedCamera.Name);
			}
		}

		/// <summary>
		/// No-op by default; subclasses override these two hooks to keep archive bindings in step
		/// with the link change.
		/// </summary>
		protected virtual void AddChannelToArchiveBindings(ICamera camera)
		{
		}

		protected virtual void RemoveChannelFromArchiveBindings(ICamera camera)
		{
		}

		#endregion

		/// <summary>
		/// Drops the descriptor, its subscription and the cached settings, so they are reloaded
		/// when a descriptor is next created.
		/// </summary>
		protected override void OnRemoteSettingsReceived()
		{
			RemoveDescriptorBy(DEFAULT_DESCRIPTOR_NAME);

			if (_componentTypeDescriptor != null)
			{
				_componentTypeDescriptor.SelectedCameraChanged -= componentTypeDescriptor_SelectedCameraChanged;
				_componentTypeDescriptor.Dispose();
				_componentTypeDescriptor = null;
			}

			ComponentSettings = null;

			base.OnRemoteSettingsReceived();
		}

		/// <summary>
		/// Returns ParentCamera itself when it is an IIpDevice, otherwise the IpDevice of the
		/// camera, or null when ParentCamera is neither.
		/// </summary>
		public override IIpDevice GetIpDevice()
		{
			var ipDevice = ParentCamera as IIpDevice;
			if (ipDevice == null)
			{
				var camera = ParentCamera.As<ICamera>();
				if (camera == null)
				{
					return null;
				}
				ipDevice = camera.IpDevice;
			}
			return ipDevice;
		}
	}
}
