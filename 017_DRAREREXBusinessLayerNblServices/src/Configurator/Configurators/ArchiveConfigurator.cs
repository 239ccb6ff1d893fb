/*
 * Maps archive-related configuration units (Archive, ArchiveContext, ArchiveVolume and
 * Replication) to archive-specific descriptors and factories on top of BaseConfigurator. The
 * inherited Accept calls Match, which looks only at the unit type. Transform then picks a
 * descriptor class by type, and for volumes also by the parent archive's file system type.
 * GetUnitFactoriesAsync fetches ArchiveVolume factories in one batch call to the domain root's
 * configuration service and sends every other type down the base single-listing path. Both paths
 * build each factory through the TransformFactory override.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public  class ArchiveConfigurator : BaseConfigurator
    {
        /// <summary>
        /// Only the types in this array take the batch path in GetUnitFactoriesAsync; the rest use
        /// the base per-parent listing.
        /// </summary>
        private readonly UnitType[] _factoryTypesSupportedByServer = { UnitType.ArchiveVolume };

        /// <summary>
        /// The unit id is ignored, so acceptance rests on the unit type alone.
        /// </summary>
        protected override bool Match(string unitId, UnitType unitType)
        {
            return matchByType(unitType);
        }

        /// <summary>
        /// Shared by Match and AcceptFactory, so descriptor acceptance and factory acceptance cover
        /// the same four types.
        /// </summary>
        private bool matchByType(UnitType unitType)
        {
            return unitType.In(new[]
            {
                UnitType.Archive,  
                UnitType.ArchiveContext,  
                UnitType.ArchiveVolume,
                UnitType.Replication
            });
        }

        /// <summary>
        /// Returns null for any type outside the four archive types. An ArchiveVolume can also give
        /// null when its parent is not an archive descriptor.
        /// </summary>
        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            if ((UnitType)configUnit.Type == UnitType.Archive)
            {
                return new ArchiveUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            }

            if ((UnitType)configUnit.Type == UnitType.ArchiveContext)
            {
                return new ArchiveContextUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            }
            
            if ((UnitType)configUnit.Type == UnitType.ArchiveVolume)
            {
                return createArchiveVolumeUnit(configUnit, domain, displayMode, parent);
            }

            if ((UnitType)configUnit.Type == UnitType.Replication)
            {
                return new ArchiveReplicaUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            }

            return null;
        }

        /// <summary>
        /// For ArchiveVolume the parent may be null: its Uid then falls back to an empty string and
        /// the batch call still runs. The base path instead returns null when the parent is null.
        /// </summary>
        public override async Task<IList<IUnitFactory>> GetUnitFactoriesAsync(UnitType unitType, string domain, IUnitTypeDescriptor parentUnit,
            CancellationToken token = default)
        {
            if (_factoryTypesSupportedByServer.Contains(unitType))
            {
                var root = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().RootCollection.GetRoot(domain);
                
                // Passes true for ignorePossibleLimits and asks for the single requested type.
                // Results the TransformFactory override maps to null are dropped by
                // BatchGetUnitFactoriesAsync.
                return await BatchGetUnitFactoriesAsync(parentUnit?.Uid ?? string.Empty, new[] { unitType },
                        true, parentUnit, root,token)
                    .ConfigureAwait(false);
            }

            // The base path yields null, an empty list or a one-element list.
            return await base.GetUnitFactoriesAsync(unitType, domain, parentUnit, token).ConfigureAwait(false);
        }

        public override bool AcceptFactory(UnitType unitType)
        {
            return matchByType(unitType);
        }

        protected override IUnitFactory TransformFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            if ((UnitType)configUnit.Type == UnitType.Archive)
            {
                return new ArchiveUnitFactory(configUnit);
            }
            
            if ((UnitType)configUnit.Type == UnitType.ArchiveVolume)
            {
                return new ArchiveVolumeUnitFactory(configUnit);
            }

            if ((UnitType)configUnit.Type == UnitType.Replication)
            {
                return new ArchiveReplicationUnitFactory(configUnit);
            }
                
            if((UnitType)configUnit.Type == UnitType.ArchiveContext)
            {
                return new ArchiveContextUnitFactory(configUnit);
            }
            
            // Unit types not handled above get the generic UnitFactory from the base.
            return base.TransformFactory(configUnit, parent);
        }

        /// <summary>
        /// With a parent archive whose FileSystemType is Block, the result is a block-volume
        /// descriptor. Any other file system type gives an object-volume descriptor, and a parent
        /// that is not an IArchiveUnitTypeDescriptor (including null) gives null.
        /// </summary>
        private IUnitTypeDescriptor createArchiveVolumeUnit(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode,IUnitTypeDescriptor parent)
        {
            if (!(parent is IArchiveUnitTypeDescriptor parentDescriptor))
            {
                return null;
            }

            if (parentDescriptor.FileSystemType != EArchiveFileSystemType.Block)
            {
                return new ArchiveObjectVolumeUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            }
                    
            return new ArchiveBlockVolumeUnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }
    }
}
