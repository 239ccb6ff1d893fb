/*
 * Describes a replica unit: Source and Camera are read-only, while ContinuousReplication and
 * SpecificFps can be changed.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveReplicaUnitTypeDescriptor: IUnitTypeDescriptor
    {
        string Source { get;  } 
        string Camera { get; }
        bool ContinuousReplication { get; set; }
        double SpecificFps { get; set; }
    }
}
