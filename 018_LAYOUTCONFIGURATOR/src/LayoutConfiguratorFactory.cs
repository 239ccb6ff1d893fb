/*
 * Its attribute ties it to the LAYOUT object type; each call builds a new LayoutConfigurator for
 * the manager and uid.
 */
using ConfiguratorInterface;

namespace LAYOUT_CONFIGURATOR {
	[ConfiguratorFactoryAttribute(ObjectTypeName="LAYOUT")]
	public class LayoutConfiguratorFactory : IConfiguratorFactory {
		#region IConfiguratorFactory Members

		public IConfigurator CreateConfigurator(IManager mgr,string uid) {
			return new LayoutConfigurator(mgr,uid);
		}

		#endregion
	}
}
