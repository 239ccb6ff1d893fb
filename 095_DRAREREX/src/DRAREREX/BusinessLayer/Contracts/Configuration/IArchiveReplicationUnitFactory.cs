/*
 * Creates a replication unit from a source, a camera, the ContinuousReplication flag and
 * SpecificFps, the same members the replica descriptor exposes.
 */
using Norvivio.Bl.Config;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveReplicationUnitFactory : IUnitFactory, INotifyPropertyChanged
    {
        Unit Create(string source, string camera, bool continuousReplication, double specificFps);
    }
}
