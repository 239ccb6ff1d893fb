using System.IO;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// What the older devices tab's node of a device node (111 DeviceNodeConfigurableObject) reads: the name of the
    /// node's type and how it is drawn in the tree.
    /// </summary>
    public partial interface IDeviceNode
    {
        string TypeName { get; }

        IDeviceNodeTreeVisualisation TreeVisualisation { get; }
    }

    /// <summary>
    /// How a device node is drawn in the devices tree: its picture (none when null).
    /// </summary>
    public interface IDeviceNodeTreeVisualisation
    {
        Stream Icon { get; }
    }
}
