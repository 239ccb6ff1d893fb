namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Descriptor of a server node, the unit the node's devices, archives and detectors hang under.
    /// </summary>
    public interface INodeUnitTypeDescriptor : IUnitTypeDescriptor
    {
    }
}
