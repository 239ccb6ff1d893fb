/*
 * Creates an archive unit from its display name, a color name and a storage type string.
 */
using Norvivio.Bl.Config;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveUnitFactory : IUnitFactory, INotifyPropertyChanged
    {
        Unit Create(string displayName, string colorName, string storageType);
    }
}
