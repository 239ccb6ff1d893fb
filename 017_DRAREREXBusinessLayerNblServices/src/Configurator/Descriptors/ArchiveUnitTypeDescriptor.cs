using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Norvivio.Bl.Config;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using garvito.ngp.Common;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Describes Archive unit type.
    /// </summary>
    public class ArchiveUnitTypeDescriptor : UnitTypeDescriptor, IArchiveUnitTypeDescriptor
    {
        private bool _isReady;
        private ulong _capacityBytes;
        private ulong _sizeBytes;
        private ulong _usedBytesProtected;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveUnitTypeDescriptor" /> class.
        /// </summary>
        /// <param name="configUnit">The configuration unit.</param>
        /// <param name="domain">The domain.</param>
        /// <param name="displayMode">Unit display mode.</param>
        /// <param name="parent">The parent descriptor.</param>
        public ArchiveUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
            : base(configUnit, domain, displayMode, parent)
        {
            // The archive colour is derived from the object id part of the access point.
            var id = ObjectName.Parse(configUnit.AccessPoint).ObjectId;
            Color = ColorHelper.TryParseColor(id);

            var fileSystemTypeStr = configUnit.GetPropertyValue<string>(PropertyName.StorageType);
            // A missing storage type, or "block" in any letter case, means a block archive; any
            // other value means a local one.
            FileSystemType = fileSystemTypeStr.IsNullOrEmpty() || string.Equals(fileSystemTypeStr, "block", StringComparison.OrdinalIgnoreCase)
                ? EArchiveFileSystemType.Block : EArchiveFileSystemType.Object;
        }

        /// <summary>
        /// Gets the parent node of the archive or null.
        /// </summary>
        /// <value>
        /// Parent node.
        /// </value>
        public INodeUnitTypeDescriptor Node => Parent.ValueOrDefault()?.As<INodeUnitTypeDescriptor>();

        /// <summary>
        /// Gets the display id with name.
        /// </summary>
        /// <value>
        /// The display identifier with name.
        /// </value>
        public override string DisplayIdWithName => DisplayName;

        /// <summary>
        /// Gets the color of the object according to ID and index.
        /// </summary>
        /// <value>
        /// The color of the object.
        /// </value>
        public Color Color { get; }

        /// <summary>
        /// Gets the type of the file system.
        /// </summary>
        /// <value>
        /// The type of the file system.
        /// </value>
        public EArchiveFileSystemType FileSystemType { get; }

        /// <summary>
        /// Gets or sets the total available size in bytes.
        /// </summary>
        /// <value>
        /// The total available size in bytes.
        /// </value>
        public ulong CapacityBytes
        {
            get { return _capacityBytes; }
            // SetAndRaise notifies listeners when a value is assigned, so capacity and usage
            // displays can refresh.
            set { SetAndRaise(ref _capacityBytes, value); }
        }

        /// <summary>
        /// Gets or sets the used size in bytes.
        /// </summary>
        /// <value>
        /// The used size in bytes.
        /// </value>
        public ulong UsedBytes
        {
            get { return _sizeBytes; }
            set { SetAndRaise(ref _sizeBytes, value); }
        }

        /// <summary>
        /// Gets or sets used size in bytes by protected by "archive.ReservedSpaceSize" files
        /// </summary>
        public ulong UsedBytesProtected
        {
            get { return _usedBytesProtected; }
            set { SetAndRaise(ref _usedBytesProtected, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ArchiveUnitTypeDescriptor"/> is ready.
        /// </summary>
        /// <value>
        ///   <see langword="true"/> if archive is ready; otherwise, <see langword="false"/>.
        /// </value>
        public bool IsReady
        {
            get { return _isReady; }
            set { SetAndRaise(ref _isReady, value); }
        }

        /// <summary>
        /// Whether archive is running in failover mode.
        /// </summary>
        public bool IsFailoverMode { get; set; }

        /// <summary>
        /// Indication of archive removing. Used to provide service with command to format volume at archive removing.
        /// </summary>
        public bool EraseVolumeData { get; set; }

        /// <summary>
        /// Checks whether archive is bound to the specified camera.
        /// </summary>
        /// <param name="camera">The camera unit.</param>
        /// <returns>
        /// <see langword="true" /> if archive is bound to the camera; otherwise <see langword="false" />.
        /// </returns>
        public bool IsBoundTo(IVideoSourceUnitTypeDescriptor camera)
        {
            // The archive is bound to a camera when it has an ArchiveContext child whose display
            // id equals the camera's access point.
            return HasUnits(unit => (UnitType)unit.Type == UnitType.ArchiveContext && unit.DisplayId == camera.AccessPoint);
        }

        /// <summary>
        /// Determines whether archive is a replica for the specified camera.
        /// </summary>
        /// <param name="camera">The camera.</param>
        /// <returns>
        ///   <c>true</c> if archive is a replica for the camera; otherwise, <c>false</c>.
        /// </returns>
        public bool IsReplicaFor(IVideoSourceUnitTypeDescriptor camera)
        {
            // The archive is a replica when it has a Replication child whose display id equals the
            // camera's access point.
            return HasUnits(unit => (UnitType)unit.Type == UnitType.Replication && unit.DisplayId == camera.AccessPoint);
        }

        protected override void PrepareUnitRemoving(Unit removed)
        {
            // The erase flag is added to the removed unit only when it is set, so the service
            // receives it only for archives that should be wiped.
            if (EraseVolumeData)
            {
                removed.Properties.Add(
                    new Property { Id = PropertyName.EraseVolumeData, Value = EraseVolumeData });
            }
        }

        protected override void CreateAttributes(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes)
        {
            base.CreateAttributes(property, attributes);
            // The storage type is shown read-only because it is fixed when the descriptor is
            // constructed.
            if ((PropertyName)property.Id == PropertyName.StorageType)
            {
                attributes.Add(new ReadOnlyAttribute(true));
            }
        }

        #region IDynamicProperties

        bool IDynamicProperties.IsAcquiringDynamicProperties => IsAcquiringDynamicProperties;

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add { AcquiringDynamicPropertiesStarted += value; }
            remove { AcquiringDynamicPropertiesStarted -= value; }
        }

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add { AcquiringDynamicPropertiesEnded += value; }
            remove { AcquiringDynamicPropertiesEnded -= value; }
        }

        void IDynamicProperties.BeginAcquiringDynamicProperties()
        {
            BeginAcquiringDynamicProperties();
        }

        void IDynamicProperties.EndAcquiringDynamicProperties()
        {
            EndAcquiringDynamicProperties();
        }

        #endregion
    }
}
