/*
 * Two factories are registered by ObjectTypeName and both build SAA7134GUI: "SAA7134" passes
 * isFake false, and "FakeGrabber" passes true, which puts the control in its reduced fake-grabber
 * mode.
 */
using ConfiguratorInterface;

namespace SAA7134_GUI
{
    [ConfiguratorFactory(ObjectTypeName = "SAA7134")]
    public class SAA7134ConfiguratorFactory : IConfiguratorFactory
    {
        #region IConfiguratorFactory Members

        public IConfigurator CreateConfigurator(IManager mgr, string uid)
        {
            return new SAA7134GUI(false, mgr, uid);
        }

        #endregion
    }

    [ConfiguratorFactory(ObjectTypeName = "FakeGrabber")]
    public class FakeGrabberConfiguratorFactory : IConfiguratorFactory {
        #region IConfiguratorFactory Members

        public IConfigurator CreateConfigurator(IManager mgr, string uid) {
            return new SAA7134GUI(true, mgr, uid);
        }

        #endregion
    }
}
