/*
 * Registers a factory that builds a RelayConfigurator for objects of type RelayControl.
 */
using ConfiguratorInterface;

namespace RELAY_CONFIGURATOR
{
	[ConfiguratorFactory(ObjectTypeName = "RelayControl")]
	public class RelayControlConfiguratorFactory : IConfiguratorFactory
	{
		public IConfigurator CreateConfigurator(IManager mgr, string uid)
		{
			return new RelayConfigurator(mgr, uid);
		}
	}
}
