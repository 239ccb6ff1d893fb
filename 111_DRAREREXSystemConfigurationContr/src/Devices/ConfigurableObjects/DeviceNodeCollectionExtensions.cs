using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    /// <summary>
    /// A device's or device node's nodes as the older node of a device node makes and deletes them: through the
    /// provider that holds them.
    /// </summary>
    public static class DeviceNodeCollectionExtensions
    {
        public static ITypedServiceProvider<IDeviceNode> AsProvider(this IEnumerable<IDeviceNode> nodes)
        {
            var provider = nodes as ITypedServiceProvider<IDeviceNode>;
            if (provider == null)
                throw new NotSupportedException("The device nodes can't be made or deleted here.");
            return provider;
        }

        public static void Delete(this IEnumerable<IDeviceNode> nodes, IDeviceNode node)
        {
            nodes.AsProvider().Delete(node);
        }

        public static void Delete(this IEnumerable<IDeviceNode> nodes, string name)
        {
            nodes.AsProvider().Delete(name);
        }
    }
}
