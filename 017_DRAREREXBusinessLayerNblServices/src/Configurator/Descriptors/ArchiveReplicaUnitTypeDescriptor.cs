/*
 * Describes an archive replica unit. The source archive and camera reference are read once from
 * the configuration unit. Continuous replication and the frame rate are editable typed properties
 * backed by the descriptor's store.
 */
using Norvivio.Bl.Config;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using System;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class ArchiveReplicaUnitTypeDescriptor : UnitTypeDescriptor, IArchiveReplicaUnitTypeDescriptor
    {
        public ArchiveReplicaUnitTypeDescriptor(IConfigUnit configUnit,
                                                string domain,
                                                EUnitDisplayMode displayMode,
                                                IUnitTypeDescriptor parent)
                : base(configUnit, domain, displayMode, parent)
        {
            // Source and Camera are get-only and assigned here, so later property edits through
            // SetPropertyValue do not change them.
            Source = configUnit.GetPropertyValue<string>(PropertyName.ReplicationArchive);
            Camera = configUnit.GetPropertyValue<string>(PropertyName.CameraRef);
        }

        /// <summary>
        /// Only these two property names are listed, and a new array is built on each access.
        /// </summary>
        protected override String[] LoadPropertyNames => new[] { (string)PropertyName.ContinuousReplication, (string)PropertyName.SpecificFps };

        public string Source { get; }

        public string Camera { get; }

        public bool ContinuousReplication
        {
            get => GetPropertyValue<bool>(PropertyName.ContinuousReplication);
            set => SetPropertyValue(PropertyName.ContinuousReplication, value);
        }

        public double SpecificFps
        {
            get => GetPropertyValue<double>(PropertyName.SpecificFps);
            set => SetPropertyValue(PropertyName.SpecificFps, value);
        }
    }
}
