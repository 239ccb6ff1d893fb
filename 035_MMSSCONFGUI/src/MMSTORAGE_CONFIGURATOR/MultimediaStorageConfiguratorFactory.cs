/*
 * Builds a StorageConfigurator for objects tagged with the MultimediaStorage type name, passing
 * the caller's uid and manager.
 */
using ConfiguratorInterface;

using System.Runtime.CompilerServices;

namespace MMSTORAGE_CONFIGURATOR {
	[ConfiguratorFactoryAttribute(ObjectTypeName = "MultimediaStorage")]
	public class MultimediaStorageConfiguratorFactory : IConfiguratorFactory
	{
		public IConfigurator CreateConfigurator(IManager mgr, string uid) {
            // The constructor takes uid first and manager second, the reverse of this method's
            // parameter order.
            return new StorageConfigurator(uid, mgr);
        }
	}
}
