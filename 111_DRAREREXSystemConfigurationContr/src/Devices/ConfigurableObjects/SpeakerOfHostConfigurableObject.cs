/*
 * Configures a speaker attached directly to a host, treated as a notifier. Saving, removal from
 * the host's audio notifiers, and auditing come from NotifierConfigurableObject, while this class
 * only builds the descriptor.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
	/// <summary>
	/// <see cref="IHostSpeaker"/> configurable object
	/// </summary>
	public class SpeakerOfHostConfigurableObject : NotifierConfigurableObject
	{
		#region Fields

		/// <summary>
		/// Kept from construction for the descriptor.
		/// </summary>
		private readonly IHost _parentHost;

		#endregion

		#region Constructors

		public SpeakerOfHostConfigurableObject(IHostSpeaker speaker, IHost parentHost)
			: base(speaker, DisplayableObjectType.SpeakerOfHostSetup)
		{
			_parentHost = parentHost;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// NotifierSettings is already loaded and non-null when the base class calls this.
		/// </summary>
		protected override IBaseObjectDescriptor CreateDescriptor()
		{
			return new SpeakerOfHostTypeDescriptor(NotifierSettings, _parentHost);
		}

		#endregion
	}
}
