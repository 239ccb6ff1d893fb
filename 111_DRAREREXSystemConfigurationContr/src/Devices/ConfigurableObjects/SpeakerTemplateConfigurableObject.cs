/*
 * Gives the notifier-template base the speaker factory method, the Speaker display type and a
 * lambda. Each time it runs, the lambda builds a SpeakerOfHostTypeDescriptor from the factory's
 * create parameters and the parent host.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
	public class SpeakerTemplateConfigurableObject : NotifierTemplateConfigurableObject<IHostSpeaker>
	{
		public SpeakerTemplateConfigurableObject(IConfigurableFactoryMethod<ISpeaker> factoryMethod, IHost parentHost) : base(factoryMethod, DisplayableObjectType.Speaker, () => new SpeakerOfHostTypeDescriptor(factoryMethod.CreateParameters, parentHost))
		{
		}
	}
}
