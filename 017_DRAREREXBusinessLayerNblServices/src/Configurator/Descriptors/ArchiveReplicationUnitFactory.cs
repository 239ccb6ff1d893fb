/*
 * Builds replication units from the property list of this factory's unit type. Each property it
 * recognises gets the camera, source archive, continuous flag or frame rate that the caller passes
 * in.
 */
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;

public class ArchiveReplicationUnitFactory : BaseUnitFactory, IArchiveReplicationUnitFactory
{
    public ArchiveReplicationUnitFactory(IConfigUnit configUnit)
        : base(configUnit)
    { }

    public Unit Create(string source, string camera, bool continuousReplication, double specificFps)
    {
        var unit = new Unit { Type = Type };

        // Only ids present in the inherited Properties list are emitted, in that list's order, and
        // any other property is left out. If Properties holds only CameraRef and SpecificFps, the
        // unit gets those two and no ReplicationArchive. An id listed twice would be added twice.
        foreach (var property in Properties)
        {
            if (property.Id == PropertyName.CameraRef)
            {
                unit.Properties.Add(new Property { Id = PropertyName.CameraRef, Value = camera });
                continue;
            }
            if (property.Id == PropertyName.ReplicationArchive)
            {
                unit.Properties.Add(new Property { Id = PropertyName.ReplicationArchive, Value = source });
                continue;
            }
            if (property.Id == PropertyName.ContinuousReplication)
            {
                unit.Properties.Add(new Property { Id = PropertyName.ContinuousReplication, Value = continuousReplication });
                continue;
            }
            if (property.Id == PropertyName.SpecificFps)
            {
                unit.Properties.Add(new Property { Id = PropertyName.SpecificFps, Value = specificFps });
                continue;
            }
        }

        return unit;
    }
}
