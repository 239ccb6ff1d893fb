/*
 * Builds an archive unit of this factory's type with three properties, display name, color and
 * storage type, taken directly from the arguments.
 */
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;

public class ArchiveUnitFactory : BaseUnitFactory, IArchiveUnitFactory
{
    public ArchiveUnitFactory(IConfigUnit configUnit)
        : base(configUnit)
    { }

    public Unit Create(string displayName, string colorName, string storageType)
    {
        // The inherited Properties list is not consulted here, so all three entries are added
        // whatever the type declares, and null arguments are stored as given.
        return new Unit
        {
            Type = Type,
            Properties =
            {
                new Property
                {
                    Id = PropertyName.DisplayName,
                    Value = displayName
                },
                new Property
                {
                    Id = PropertyName.Color,
                    Value = colorName
                },
                new Property
                {
                    Id = PropertyName.StorageType,
                    Value = storageType
                }
            }
        };
    }
}
