/*
 * Base descriptor for archive volumes. It resolves the volume id, keeps capacity and runtime
 * figures taken from VolumeState, and lazily finds the volume's backing file through the remote
 * file system of the parent node. If the configuration unit has no VolumeSize property, one is
 * built for the grid from the capacity and rebuilt on reset, so capacity changes show up.
 * UpdateVolumeFileAsync joins two lazily computed values: the file info from the GetVolumeFileInfo
 * override and the file system found by node lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Archive;
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using Attribute = System.Attribute;
using FileInfo = Norvivio.Bl.Config.FileInfo;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class BaseArchiveVolumeUnitTypeDescriptor : UnitTypeDescriptor, IArchiveVolumeUnitTypeDescriptor
	{
		/// <summary>
		/// Each Lazy is evaluated on first use and then cached. Edits to the connection parameters
		/// made after the first UpdateVolumeFileAsync call do not change the path or credentials it
		/// uses.
		/// </summary>
		private readonly Lazy<IArchiveDomesticVolumeFileInfo> _volumeFileInfo;
		private ulong _capacityBytes;
		private readonly Lazy<INodeRemoteFileSystem> _fileSystem;
		private VolumeState _state;

		protected BaseArchiveVolumeUnitTypeDescriptor(IConfigUnit configUnit, string domain,
			EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
			: base(configUnit, domain, displayMode, parent)
		{
			VolumeId = configUnit.GetPropertyValue<string>(PropertyName.VolumeId);
			if (VolumeId.IsNullOrEmpty())
			{
				// A missing or empty VolumeId property falls back to the unit's DisplayId.
				VolumeId = configUnit.DisplayId;
			}

			_volumeFileInfo = new Lazy<IArchiveDomesticVolumeFileInfo>(GetVolumeFileInfo);
			_fileSystem = new Lazy<INodeRemoteFileSystem>(getFileSystem);
			// The value goes through the setter, which resets the grid property only once the
			// property collection is initialized.
			CapacityBytes = configUnit.GetPropertyValue<ulong>(PropertyName.VolumeSize);
		}

		public string VolumeId { get; }
		public EArchiveFileSystemType FileSystemType { get; protected set; }

		public ulong CapacityBytes
		{
			get => _capacityBytes;
			set
			{
				// An unchanged value returns early, so a State update with the same capacity does
				// not rebuild the VolumeSize grid property.
				if (_capacityBytes == value)
					return;
				_capacityBytes = value;
				if (IsPropertyCollectionInitialized)
				{
					ResetProperty(PropertyName.VolumeSize);
				}
			}
		}

		public ulong UsedBytes { get; private set; }
		public ulong UsedBytesProtected { get; set; }
		public bool IsReady { get; private set; }

		public VolumeState State
		{
			get => _state;
			set
			{
				// Capacity, usage and readiness are copied before _state is assigned, so they are
				// already current when SetAndRaise runs. Setting capacity may also reset the
				// VolumeSize grid property.
				CapacityBytes = value.CapacityBytes;
				UsedBytes = value.UsedBytes;
				UsedBytesProtected = value.UsedBytesProtected;
				// Only the Operational and FormattedNotCompatible states count as ready.
				IsReady = value.State.In(
					VolumeState.Types.EState.Operational, VolumeState.Types.EState.FormattedNotCompatible);
				this.SetAndRaise(ref _state, value);
			}
		}

		public FileInfo File { get; private set; }
		public ArchiveVolumeSchema Schema { get; protected set; }

		public async Task UpdateVolumeFileAsync()
		{
			var volumeFileInfo = _volumeFileInfo.Value;
			// Returns early when the subclass supplies no file info, no node file system is found,
			// or a real file is already known. A null or orphan File makes the next call try
			// again.
			if (volumeFileInfo is null || _fileSystem.Value is null || File is { IsOrphan: false })
				return;

			try
			{
				var file = await _fileSystem.Value.GetFileAsync(
					volumeFileInfo.Path, volumeFileInfo.User, volumeFileInfo.Password);
				File = file;
			}
			catch (FileNotFoundException)
			{
				// A missing file is recorded as an orphan with the same path and credentials. File
				// becomes non-null but still counts as unresolved.
				var orphan = FileInfo.CreateOrphanFile(volumeFileInfo.Path);
				orphan.UserName = volumeFileInfo.User;
				orphan.Password = volumeFileInfo.Password;
				File = orphan;
			}
			catch (Exception e)
			{
				// Other failures are only logged, and File keeps its previous value.
				Log.Error(e);
			}
		}

		/// <summary>
		/// The null default turns off the volume file lookup in UpdateVolumeFileAsync unless a
		/// subclass overrides it.
		/// </summary>
		protected virtual IArchiveDomesticVolumeFileInfo GetVolumeFileInfo() => null;

		protected override void BuildExtraProperties(List<PropertyDescriptor> properties)
		{
			base.BuildExtraProperties(properties);
			// A VolumeSize grid property is built here only when the configuration unit does not
			// already have one.
			if (!unitHasVolumeSizeProperty())
			{
				properties.Add(createVolumeSizePropertyDescriptor());
			}
		}

		protected override void ResetProperty(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater,
			string propertyName)
		{
			base.ResetProperty(updater, propertyName);
			// Extra work happens only for VolumeSize when it was built here. The descriptor is
			// recreated with the current _capacityBytes, added again, and then reported as
			// changed.
			if ((PropertyName)propertyName != PropertyName.VolumeSize || unitHasVolumeSizeProperty())
			{
				return;
			}

			var propertyDescriptor = createVolumeSizePropertyDescriptor();
			AddObjectProperty(updater, propertyDescriptor);
			updater.Lookup((PropertyName)propertyName)
				.IfHasValue(p => OnObjectPropertyChanged(p, false));
		}

		private bool unitHasVolumeSizeProperty()
		{
			return ConfigProperties.Any(p => p.Id == PropertyName.VolumeSize);
		}

		private PropertyDescriptor createVolumeSizePropertyDescriptor()
		{
			var attributes = new List<Attribute>
			{
				new TypeConverterAttribute(typeof(BytesToGigabytesTypeConverter))
			};
			var propertyData = new Norvivio.Bl.Config.PropertyDescriptor
			{
				Id = PropertyName.VolumeSize,
				ValueUint64 = _capacityBytes,
				Name = StringResources.DiskSpaceSelector_AbsoluteArchiveSize
			};
			return CreatePropertyDescriptor(propertyData, attributes);
		}

		private INodeRemoteFileSystem getFileSystem()
		{
			// Returns null when there is no Node-type parent descriptor, or when the domain root's
			// node collection has no entry with that parent's DisplayId.
			var root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(Domain);
			var nodeUnitTypeDescriptor = GetParentOfType(UnitType.Node);
			if (nodeUnitTypeDescriptor is null)
			{
				return null;
			}

			var nodes = root.DomainComponentCollections.Nodes;
			var node = nodes.Lookup(nodeUnitTypeDescriptor.DisplayId).ValueOrDefault();
			return node?.RemoteFileSystem;
		}
	}
}
