/*
 * Builds the property-grid descriptors that let an archive configuration dialog show each writable
 * disk and file on the archive host as a group of volume settings. CreateDescriptors empties the
 * three public collections and the caller's should-be-formatted list, then walks the host's
 * folders and then its files. Each accepted object gets one group of descriptors under a shared
 * category. An object that already backs a volume of this archive gets read-only size, file-name
 * and status rows, recorded in ReadOnlyVolumeProperties and VolumeStatusProperties. Any other
 * object gets editable archive-size, volume and should-be-formatted rows, recorded in
 * VolumeProperties and the caller's list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
	using DRAREREX.BusinessLayer.Utility;
	using DRAREREX.Framework.Utility;
	using DRAREREX.Framework.Utility.Logging;
	using DRAREREX.Framework.UI.LocalizableResources;
	using DRAREREX.Framework.UI.Utility;
	using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
	using garvito.ngp.BusinessLayer.Archive.VolumeInformation;

	public class ArchiveVolumePropertyDescriptorCreator
	{
		/// <summary>
		/// Base display order for every group; initDescriptorsOrder hands out 300 to 305 from it.
		/// </summary>
		private const int VOLUME_PROPERTY_ORDER_VALUE = 300;
		/// <summary>
		/// Prepended to the group title of a disk or file that already holds a volume of this
		/// archive, so such groups stand out.
		/// </summary>
		private const string PREFIX_FOR_USED_DISK_NAME = "*";

		private readonly IArchive _archive;
		private readonly IHost _archiveHost;

		/// <summary>
		/// These order fields are shared state, reset to the same values before each object is
		/// processed, so all groups sort their rows identically.
		/// </summary>
		private int _partitionTypePropertyOrder;
		private int _volumePropertyOrder;
		private int _archiveSizePropertyOrder;
		private int _volumeStatusPropertyOrder;
		private int _availableSizePropertyOrder;
		private int _shouldVolumeBeFormattedOrder;

		/// <summary>
		/// Holds the caller's own list rather than a copy, so the descriptors added here are
		/// visible to the caller after CreateDescriptors returns.
		/// </summary>
		private List<IVolumeShouldBeFormattedPropertyDescriptor> _shouldBeFormattedPropertyDescriptors;

		public ArchiveVolumePropertyDescriptorCreator(IArchive archive, IHost archiveHost)
		{
			_archive = Guard.ArgumentNotNull(archive, "archive");
			_archiveHost = Guard.ArgumentNotNull(archiveHost, "archiveHost");
			VolumeProperties = new List<IVolumePropertyDescriptor>();
			ReadOnlyVolumeProperties = new List<ReadOnlyVolumePropertyDescriptor>();
			VolumeStatusProperties = new Dictionary<RemoteFile, PropertyDescriptor>();
		}

		/// <summary>
		/// Filled only with editable volume descriptors from the last CreateDescriptors call;
		/// read-only groups never add here.
		/// </summary>
		public List<IVolumePropertyDescriptor> VolumeProperties { get; private set; }
		public List<ReadOnlyVolumePropertyDescriptor> ReadOnlyVolumeProperties { get; private set; }
		/// <summary>
		/// Maps each volume file to the first status descriptor built for it, so a file reached
		/// through several objects keeps one entry.
		/// </summary>
		public IDictionary<RemoteFile, PropertyDescriptor> VolumeStatusProperties { get; private set; }

		public IEnumerable<PropertyDescriptor> CreateDescriptors(
			List<IVolumeShouldBeFormattedPropertyDescriptor> shouldBeFormattedPropertyDescriptors)
		{
			// Results from a previous call are dropped here, so calling CreateDescriptors again
			// does not accumulate rows.
			VolumeProperties.Clear();
			ReadOnlyVolumeProperties.Clear();
			VolumeStatusProperties.Clear();
			_shouldBeFormattedPropertyDescriptors = Guard.ArgumentNotNull(shouldBeFormattedPropertyDescriptors, "shouldBeFormattedPropertyDescriptors");
			// The caller's list is emptied before use, so anything it held before the call is
			// lost.
			_shouldBeFormattedPropertyDescriptors.Clear();
			
			var resultProperties = new List<PropertyDescriptor>();

			// Folders are processed before files, so disk groups come before file groups in the
			// returned sequence.
			createDescriptorsOfFolders(resultProperties);
			createDescriptorsOfFiles(resultProperties);
			
			return resultProperties; 
		}

		private void createDescriptorsOfFiles(List<PropertyDescriptor> propertyDescriptors)
		{
			int total = 0, added = 0;
			
			// The child file list is refreshed before enumerating, so the groups reflect the
			// host's current files.
			_archiveHost.FileSystem.UpdateChildFiles();
			
			foreach (RemoteFile remoteFile in _archiveHost.FileSystem.GetFiles())
			{
				total++;
				var permission = remoteFile.GetPermissions();

				// A non-writable file is still shown when it is already a volume of this archive,
				// so existing volumes never disappear from the grid.
				if ((!permission.IsWritable()) && (!_archive.VolumeFiles.Contains(remoteFile)))
					continue;

				// For a file, its own size is passed in the free-space slot, and its own
				// permissions are used.
				propertyDescriptors.AddRange(getFileSystemObjectProperties(remoteFile, ArchiveFileType.File, remoteFile.GetSize(), permission));
				added++;
			}

			Log.Debug("[ArchiveVolumePropertyDescriptorCreator]: Processing archiveHost.FileSystem.Files: total - {0}, added - {1}", total, added);
		}

		private void createDescriptorsOfFolders(List<PropertyDescriptor> propertyDescriptors)
		{
			int total = 0, added = 0;

			_archiveHost.FileSystem.UpdateChildFolders();

			foreach (RemoteFolder remoteFolder in _archiveHost.FileSystem.GetFolders())
			{
				total++;
				var permission = remoteFolder.GetPermissions();

				// Folders must be writable and not a CD-ROM drive; unlike files, there is no
				// exception for folders already holding a volume.
				if (!permission.IsWritable())
					continue;
				if (remoteFolder.IsCdRomDrive())
					continue;

				// A folder reports its free space and its formatting permissions on this host
				// instead of its plain permissions.
				propertyDescriptors.AddRange(getFileSystemObjectProperties(remoteFolder, ArchiveFileType.Partition /* the older Folder: a whole disk */, remoteFolder.GetFreeSpace(), remoteFolder.GetFormattingFolderPermissions(_archiveHost)));
				added++;
			}

			Log.Debug("[ArchiveVolumePropertyDescriptorCreator]: Results of processing archiveHost.FileSystem.Folders: total - {0}, added - {1}", total, added);
		}

		private IEnumerable<PropertyDescriptor> getFileSystemObjectProperties(
			RemoteFileSystemObject fileSystemObject, ArchiveFileType fileType, long diskFreeSpace, FSPermissions fileObjectPermission) 
		{
			// Order values are reset per object; they are constants, so each group gets the same
			// orders.
			initDescriptorsOrder();

			var propertyDescriptors = new List<PropertyDescriptor>();

			// Null when a folder has no matching volume, which is what makes the folder editable
			// below.
			var archiveFile = getArchiveFile(fileSystemObject);
			var name = fileSystemObject.GetName();
			var diskNamePrefix = getDiskNamePrefix(fileSystemObject);

			var category = getCategory(name, diskNamePrefix);

			// The real file type is passed only for read-only groups; editable groups get the
			// enum's default value.
			var partitionTypePropertyDescriptor = BaseArchiveDescriptor.GetPartitionTypePropertyDescriptor(getFileTypeInReadOnlyMode(fileType, archiveFile), name, category,
				_partitionTypePropertyOrder, fileObjectPermission, name, canContainFile(fileSystemObject), isVolumeReadOnly(archiveFile, fileType));
			propertyDescriptors.Add(partitionTypePropertyDescriptor);

			var diskPropertyDescriptor = BaseArchiveDescriptor.GetDiskFreeSpacePropertyDescriptor(diskFreeSpace, category, _availableSizePropertyOrder, true);
			propertyDescriptors.Add(diskPropertyDescriptor);

			// A read-only group returns early, so it adds nothing to VolumeProperties or the
			// should-be-formatted list.
			if (isVolumeReadOnly(archiveFile, fileType))
			{
				propertyDescriptors.AddRange(getReadOnlyProperties(category, fileSystemObject, archiveFile));
				return propertyDescriptors;
			}

			var archiveSizePropertyDescriptor = BaseArchiveDescriptor.GetArchiveSizePropertyDescriptor(diskFreeSpace, category, _archiveSizePropertyOrder, partitionTypePropertyDescriptor, name);
			propertyDescriptors.Add(archiveSizePropertyDescriptor);

			var volumePropertyDescriptor = BaseArchiveDescriptor.GetVolumeProperty(getArchiveFolder(fileSystemObject), archiveFile, category,
				partitionTypePropertyDescriptor, archiveSizePropertyDescriptor, diskPropertyDescriptor, _volumePropertyOrder);
			propertyDescriptors.Add(volumePropertyDescriptor);

			// The formatted flag starts as false and is linked to the size and volume descriptors
			// created just above.
			var shouldVolumeBeFormattedPropertyDescriptor =
					BaseArchiveDescriptor.GetVolumeShouldBeFormattedPropertyDescriptor(false, category, _shouldVolumeBeFormattedOrder, false,
							archiveSizePropertyDescriptor, volumePropertyDescriptor);
			propertyDescriptors.Add(shouldVolumeBeFormattedPropertyDescriptor);
			// The same instance goes into the returned rows and the caller's list, so the caller
			// can read the flag the user sets.
			_shouldBeFormattedPropertyDescriptors.Add(shouldVolumeBeFormattedPropertyDescriptor);
			
			VolumeProperties.Add(volumePropertyDescriptor);

			return propertyDescriptors;
		}
		
		private void initDescriptorsOrder()
		{			
			// Traced: partition type 300, volume 301, archive size 302, volume status 303,
			// available size 304, should be formatted 305.
			int defValue = VOLUME_PROPERTY_ORDER_VALUE;
			_partitionTypePropertyOrder = defValue++;
			_volumePropertyOrder = defValue++;
			_archiveSizePropertyOrder = defValue++;
			_volumeStatusPropertyOrder = defValue++;
			_availableSizePropertyOrder = defValue++;
			_shouldVolumeBeFormattedOrder = defValue;
		}

		private RemoteFile getArchiveFile(RemoteFileSystemObject fileSystemObject)
		{
			// A file is its own archive file; a folder is resolved through the first volume whose
			// path begins with the folder's name.
			return (fileSystemObject as RemoteFile) ?? tryGetArchiveFileFor(fileSystemObject.GetName());
		}

		private ArchiveFileType getFileTypeInReadOnlyMode(ArchiveFileType fileType, RemoteFile archiveFile)
		{
			if (isVolumeReadOnly(archiveFile, fileType))
				return fileType;
			else
				return default(ArchiveFileType);
		}

		private string getDiskNamePrefix(RemoteFileSystemObject fileSystemObject)
		{
			if (!isDiskUsedForCurrentArchive(fileSystemObject))
				return String.Empty;
			else
				return PREFIX_FOR_USED_DISK_NAME;
		}

		/// <summary>
		/// A folder counts as used when some volume path begins with its name; a file counts as
		/// used when it is itself one of the archive's volumes.
		/// </summary>
		private bool isDiskUsedForCurrentArchive(RemoteFileSystemObject fileSystemObject)
		{
			var folder = fileSystemObject as RemoteFolder;
			if (folder != null)
				return getArchiveFile(fileSystemObject) != null;

			var file = fileSystemObject as RemoteFile;
			if (file != null)
				return _archive.VolumeFiles.Contains(file);

			// Any other object type is reported through Guard.LogAndFail and, if that returns, is
			// treated as unused.
			Guard.LogAndFail("[ArchiveVolumePropertyDescriptorCreator]: Unexpected type of fileSystemObject.");
			return false;
		}

		private static string getCategory(string fileSystemObjectName, string diskNamePrefix)
		{
			// The prefixed name, for example "*D:" for a used disk named "D:", is passed to the
			// localized group-title format.
			return StringResources.ArchiveTypeDescriptor_DiskGroup_TitleFormat(diskNamePrefix + fileSystemObjectName);
		}

		private static bool canContainFile(RemoteFileSystemObject fileSystemObject)
		{
			return fileSystemObject is RemoteFolder;
		}

		/// <summary>
		/// A partition is read-only whenever a volume was matched to it; a file only when it is one
		/// of this archive's volumes; every other type is editable.
		/// </summary>
		private bool isVolumeReadOnly(RemoteFile archiveVolume, ArchiveFileType archiveFileType)
		{
			switch (archiveFileType)
			{
				case ArchiveFileType.Partition: // the older Folder
					return archiveVolume != null;
				case ArchiveFileType.File:
					return _archive.VolumeFiles.Contains(archiveVolume) && (archiveVolume != null);
				default:
					return false;
			}
		}

		/// <summary>
		/// Read-only groups show size, file name and status; their display order comes from the
		/// attributes, not from list position.
		/// </summary>
		private IEnumerable<PropertyDescriptor> getReadOnlyProperties(string category, RemoteFileSystemObject fileSystemObject, RemoteFile archiveFile)
		{
			// The folder is passed so that the status can fall back to the folder's RawContent
			// when no volume was matched.
			var volumeStatusPropertyDescriptor = getVolumeStatusPropertyDescriptor(getArchiveFolder(fileSystemObject), archiveFile, category, _volumeStatusPropertyOrder);

			var readOnlyVolumePropertyDescriptor = getReadOnlyVolumePropertyDescriptor(category, archiveFile, _volumePropertyOrder);
			ReadOnlyVolumeProperties.Add(readOnlyVolumePropertyDescriptor);
			
			return new List<PropertyDescriptor>
			       	{
			       		getFileSizePropertyDescriptor(category, _archiveSizePropertyOrder, archiveFile, fileSystemObject.GetName()),
			       		readOnlyVolumePropertyDescriptor,
			       		volumeStatusPropertyDescriptor
			       	};
		}

		private static RemoteFolder getArchiveFolder(RemoteFileSystemObject fileSystemObject)
		{
			return fileSystemObject as RemoteFolder;
		}

		private static PropertyDescriptor getFileSizePropertyDescriptor(string category, int archiveSizePropertyOrder, RemoteFile archiveVolume, string diskName)
		{
			var archiveSizeName = StringResources.ArchiveTypeDescriptor_DiskSizeProperty_Text;
			var archiveSizeDescription = StringResources.ArchiveTypeDescriptor_DiskSizeProperty_DescriptionsFormat(diskName);

			List<Attribute> attributies = BaseArchiveDescriptor.CreateDefaultAttributes(
					archiveSizeName, category, archiveSizeDescription, true, archiveSizePropertyOrder);
			// The property name joins category and label so that rows with the same label stay
			// distinct across groups; the size is shown in gigabytes.
			return new ValuePropertyDescriptor(
				category + archiveSizeName, UnitsConverter.FormatSizeAsGigabytes((ulong)archiveVolume.GetSize()), attributies.ToArray());
		}
		
		private static ReadOnlyVolumePropertyDescriptor getReadOnlyVolumePropertyDescriptor(
			string category, RemoteFile archiveVolume, int volumePropertyOrder)
		{
			var volumeName = StringResources.ArchiveTypeDescriptor_FileName_Text;
			var volumeDescription = StringResources.ArchiveTypeDescriptor_FileName_Description;

			var attributies = BaseArchiveDescriptor.CreateDefaultAttributes(
					volumeName, category, volumeDescription, true, volumePropertyOrder);
			return new ReadOnlyVolumePropertyDescriptor(category + volumeName, archiveVolume, attributies.ToArray());
		}

		private PropertyDescriptor getVolumeStatusPropertyDescriptor(RemoteFolder rootFolder, RemoteFile archiveVolume, string category, int volumeStatusPropertyOrder)
		{
			// The fallback applies only to folders; a file with no volume keeps null and gets an
			// empty status text.
			if (archiveVolume == null && rootFolder != null)
				archiveVolume = rootFolder.RawContent;
			
			var volumeStatusName = StringResources.ArchiveTypeDescriptor_VolumeStatus_Text;
			var volumeStatusDescription = StringResources.ArchiveTypeDescriptor_VolumeStatus_Description;

			var attributies = BaseArchiveDescriptor.CreateDefaultAttributes(
				volumeStatusName, category, volumeStatusDescription, true, volumeStatusPropertyOrder);
			var volumeStatusPropertyDescriptor = new ValuePropertyDescriptor(
				category + volumeStatusName, FormatVolumeStatusText(archiveVolume), attributies.ToArray());

			// Only the first status descriptor per volume is registered; a null volume is never
			// used as a key.
			if (archiveVolume != null && !VolumeStatusProperties.ContainsKey(archiveVolume))
				VolumeStatusProperties.Add(archiveVolume, volumeStatusPropertyDescriptor);

			return volumeStatusPropertyDescriptor;
		}
		
		/// <summary>
		/// Returns an empty string for a null volume; otherwise it returns a localized status,
		/// prefixed with a percentage while formatting or opening.
		/// </summary>
		public string FormatVolumeStatusText(RemoteFile archiveVolume)
		{
			if (archiveVolume == null)
				return string.Empty;

			// These defaults are what get shown when the query fails before setting them, so a
			// failure reads as the Error status.
			VolumeStatus volumeStatus = VolumeStatus.Error;
			double volumeFormatingProgress = 0;
			try
			{
				_archive.QueryVolumeStatus(archiveVolume, out volumeStatus, out volumeFormatingProgress);
				Log.Debug("Archive volume status: {0}, status {1}, spase - {2}", archiveVolume.Name, volumeStatus.ToString(), volumeFormatingProgress.ToString());
			}
			catch (Exception ex)
			{
				// The exception is registered and not rethrown, so the status text is still built.
				Guard.RegisterException(ex, "[ArchiveVolumePropertyDescriptorCreator]: Can't get archive volume status");
			}

			var volumeStatusRepresentation = GetLocalizedArchiveVolumeStatus(volumeStatus);
			// Traced: status Formatting with progress 0.456 gives 45.6, printed with F0 as "46",
			// so the text becomes "46% " followed by the localized Formatting text.
			if ((volumeStatus == VolumeStatus.Formatting) || (volumeStatus == VolumeStatus.Opening))
			{
				// NaN or infinite progress leaves only the status text, avoiding outputs such as
				// "NaN% ".
				if (((!Double.IsNaN(volumeFormatingProgress)) && (!Double.IsInfinity(volumeFormatingProgress))))
				{
					volumeStatusRepresentation = (volumeFormatingProgress * 100.0).ToString("F0") +
						"% " + volumeStatusRepresentation;
				}
			}

			return volumeStatusRepresentation;
		}

		/// <summary>
		/// Statuses without a localized resource fall back to the enum member's name.
		/// </summary>
		public static string GetLocalizedArchiveVolumeStatus(VolumeStatus status)
		{
			switch (status)
			{
				case VolumeStatus.Error: return StringResources.ArchiveVolume_Status_Error;
				case VolumeStatus.Formatting: return StringResources.ArchiveVolume_Status_Formatting;
				case VolumeStatus.Loaded: return StringResources.ArchiveVolume_Status_Loaded;
				case VolumeStatus.Opening: return StringResources.ArchiveVolume_Status_Opening;
				case VolumeStatus.Ready: return StringResources.ArchiveVolume_Status_Ready;
				case VolumeStatus.Unloaded: return StringResources.ArchiveVolume_Status_Unloaded;
				default:
					return status.ToString();
			}
		}

		/// <summary>
		/// A disk named "D:" matches the first volume whose Path begins with "D:"; null when none
		/// does.
		/// </summary>
		private RemoteFile tryGetArchiveFileFor(string diskName)
		{
			return _archive.VolumeFiles.FirstOrDefault(file => file.Path.StartsWith(diskName));
		}

		private bool fileNotBelongsToAnyArchive(RemoteFile file)
		{
			return (_archiveHost.Archives.Where(archive => archive.VolumeFiles.Contains(file)).FirstOrDefault()) == null;
		}
	}
}
