namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
	public struct CommandAvailabilityParameterObject
	{
		/// <summary>
		/// Equal to default(CommandAvailabilityParameterObject). As a readonly struct field it is
		/// copied on use, and its members cannot be set in place.
		/// </summary>
		public static readonly CommandAvailabilityParameterObject AllDisabled = new CommandAvailabilityParameterObject
		{
			IsAddGroupButtonEnabled = false,
			IsCutGroupButtonEnabled = false,
			IsCopyGroupButtonEnabled  = false,
			IsPastGroupButtonEnabled  = false,
		};
	
		public bool IsAddGroupButtonEnabled { get; set; }
		public bool IsCutGroupButtonEnabled { get; set; }
		public bool IsCopyGroupButtonEnabled  { get; set; }	
		public bool IsPastGroupButtonEnabled  { get; set; }	

		// What the devices tab's selected-object controllers allow for the selected device
		// (111 Devices/SelectedObjectController).
		public bool IsDeviceRemoveEnabled { get; set; }
		public bool IsDeviceResetEnabled { get; set; }
		public bool IsIpDeviceCreateEnabled { get; set; }
		public bool IsSmsNotifierCreateEnabled { get; set; }
		public bool IsEmailNotifierCreateEnabled { get; set; }
		public bool IsAudioNotifierCreateEnabled { get; set; }

		// What the older devices tab's view tuners allow (111 Devices/ViewTuner): testing the selected device, taking
		// a host into the domain or out of it.
		public bool IsTestComponentEnabled { get; set; }
		public bool IsStopTestComponentEnabled { get; set; }
		public bool IsHostDeletableFromDomain { get; set; }
		public bool IsCancelAddingHostToDomainEnabled { get; set; }
		public bool IsAddUndiscoveredHostToDomainEnabled { get; set; }
		public bool AddToDomainButton { get; set; }
	}
}
