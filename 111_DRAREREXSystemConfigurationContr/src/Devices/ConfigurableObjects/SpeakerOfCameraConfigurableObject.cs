/*
 * Configures a speaker attached to a camera, audited as speaker setup. It differs from the base
 * class only in its descriptor, which also receives the speaker's host.
 */
using System.Diagnostics.CodeAnalysis;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
	public class SpeakerOfCameraConfigurableObject : ComponentConfigurableObject<ISpeaker>
	{
		/// <summary>
		/// Host supplied at construction and passed to the descriptor each time one is created.
		/// </summary>
		private readonly IHost _host;

		public SpeakerOfCameraConfigurableObject(ISpeaker speaker, IHost parentHost, IDeviceComponent parentCamera)
			: base(speaker, DisplayableObjectType.SpeakerSetup, parentCamera)
		{
			_host = parentHost;
		}

		/// <summary>
		/// Runs after ComponentSettings has been loaded and checked for null by the base class.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "False positive.")]
		protected override IBaseObjectDescriptor CreateDescriptor(IDeviceComponent parentCamera)
		{
			return new SpeakerOfCameraTypeDescriptor(ComponentSettings, _host, parentCamera);
		}
	}
}
