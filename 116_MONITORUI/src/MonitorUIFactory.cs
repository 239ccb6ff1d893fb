/*
 * Marked with the MONITOR object type name, this factory passes the manager, stream and uid it
 * receives straight to a new MonitorUI.
 */
using System.IO;
using ConfiguratorInterface;
using garvito.ngp.mmss;

namespace MONITOR_UI
{
    [UiObjectFactory(ObjectTypeName="MONITOR")]
    public class MonitorUIFactory : IUserObjectFactory
    {
        public IUserObject CreateUserObject(IManager mgr, Stream stream, string uid)
        {
            return new MonitorUI(mgr, stream, uid);
        }
    }
}
