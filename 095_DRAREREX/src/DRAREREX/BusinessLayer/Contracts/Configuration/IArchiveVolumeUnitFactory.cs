/*
 * Lists the property descriptors that a volume of a given storage type and schema takes, and
 * creates a volume unit from wrapped property descriptors for a storage type.
 */
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.Collections.Generic;
using System.ComponentModel;
using PropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveVolumeUnitFactory: IUnitFactory, INotifyPropertyChanged
    {
        IEnumerable<PropertyDescriptor> GetUnitProperties(EArchiveFileSystemType storageType, string schema);
        Unit Create(EArchiveFileSystemType storageType, IReadOnlyCollection<PropertyDescriptorWrapper> properties);
    }
}
