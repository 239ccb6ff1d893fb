/*
 * Describes the archive volume in the property grid as a RemoteFile, backed by exactly one of a
 * root folder or a file. It reads the file type, archive size and free space from three sibling
 * descriptors. When the partition type changes, it picks the current file again and raises
 * PropertyChanged. When the user picks an existing file, its size is pushed into the archive size
 * descriptor. The derived size properties feed checks such as ShouldChangeFileSize.
 */
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
	public class VolumePropertyDescriptor : PropertyDescriptor, INotifyPropertyChanged, IVolumePropertyDescriptor
	{
		private readonly PartitionTypePropertyDescriptor _archiveFileTypeProperty;
		private readonly ArchiveSizePropertyDescriptor _archiveSizeProperty;
		private readonly DiskFreeSpacePropertyDescriptor _diskFreeSpaceProperty;
		private readonly RemoteFolder _rootFolder;

		public VolumePropertyDescriptor(string name,
			RemoteFolder rootFolder,
			RemoteFile file,
			PartitionTypePropertyDescriptor archiveFileTypeProperty,
			ArchiveSizePropertyDescriptor archiveSizeProperty,
			DiskFreeSpacePropertyDescriptor diskFreeSpaceProperty,
			Attribute[] attributes) : base(name, attributes)
		{
			// These two checks together require exactly one of file and rootFolder.
			Guard.Verify(file != null || rootFolder != null, "File or rootFolder should have not null value");
			Guard.Verify(file == null || rootFolder == null, "File or rootFolder should not be set together");

			_archiveSizeProperty = Guard.ArgumentNotNull(archiveSizeProperty, "archiveSizeProperty");
			_archiveFileTypeProperty = Guard.ArgumentNotNull(archiveFileTypeProperty, "archiveFileTypeProperty");
			_diskFreeSpaceProperty = Guard.ArgumentNotNull(diskFreeSpaceProperty, "diskFreeSpaceProperty");
			_rootFolder = rootFolder;
			File = file;
			// The drive letter is fixed at construction from whichever source was given and is not
			// recomputed when File later changes.
			DriveLetter = File != null ? File.GetDriveLetter() : _rootFolder.GetDriveLetter();
			// Subscribing here keeps File in step with the partition type from the start.
			_archiveFileTypeProperty.PropertyChanged += partitionTypeProperty_PropertyChanged;
		}

		public override bool IsReadOnly
		{
			get
			{
				// Editable only for the File type on a descriptor built from a root folder, where
				// the user picks or creates a file inside it.
				if (FileType == ArchiveFileType.File && _rootFolder != null)
				{
					return false;
				}
				return true;
			}
		}

		public override Type PropertyType
		{
			get { return typeof (RemoteFile); }
		}

		public RemoteFile File { get; private set; }

		public string DriveLetter { get; private set; }

		public bool ShouldChangeFileSize
		{
			// True when an existing file is used as a File-type archive and its current size
			// differs from the requested size in bytes.
			get { return File != null && FileType == ArchiveFileType.File && ExistingFileSize != ArchiveSizeInBytes; }
		}

		public long ExistingFileSize
		{
			// Size fields report 0 unless a file is set and the type matches, so ExistingFileSize
			// and PartitionSize are never both non-zero.
			get { return File == null || FileType != ArchiveFileType.File ? 0 : File.GetSize(); }
		}

		public long PartitionSize
		{
			get { return File == null || FileType != ArchiveFileType.Partition ? 0 : File.GetSize(); }
		}

		public long DiskFreeSpace
		{
			get { return _diskFreeSpaceProperty.DiskFreeSpace; }
		}

		public ArchiveFileType FileType
		{
			get { return _archiveFileTypeProperty.FileType; }
		}

		public long ArchiveSizeInBytes
		{
			get { return _archiveSizeProperty.Size; }
		}

		public override Type ComponentType
		{
			get { return typeof (IVolumePropertyDescriptor); }
		}

		public override object GetValue(object component)
		{		
			// Shows the root folder until a file has been chosen.
			return File == null ? _rootFolder : File;
		}

		public override void SetValue(object component, object value)
		{
			var file = value as RemoteFile;
			// Values that are not RemoteFile are ignored and leave the state as it was.
			if (file == null)
			{
				return;
			}

			File = file;
			// The size is synced before PropertyChanged is raised, so listeners see the new size.
			updateArchiveSizeAfterSelectingAnExistingFile(component);
			onPropertyChanged();
		}

		private void updateArchiveSizeAfterSelectingAnExistingFile(object component)
		{
			// Applies only to a File-type archive with a non-empty file. The gigabyte value goes
			// through the size descriptor's string parsing, rounding and clamping.
			if (ExistingFileSize > 0)
			{
				_archiveSizeProperty.SetValue(component, UnitsConverter.ConvertBytesToGigabytes((ulong)ExistingFileSize));
			}
		}

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public void ReplaceTemplateToActualFileIfRequired()
		{
			var fileTemplate = File as RemoteFileTemplate;
			if (fileTemplate != null)
			{
				// A template is replaced by the actual file it yields, so later code works with a
				// real file.
				File = fileTemplate.GetOrCreateActualFile();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void partitionTypeProperty_PropertyChanged(object sender, EventArgs e)
		{			
			setCurrentFile();
			onPropertyChanged();
		}

		private void setCurrentFile()
		{
			// For Partition with a root folder, the folder's raw content becomes the file. For
			// File, the selection is cleared so a file must be picked. Other types leave File as
			// it is.
			if (FileType == ArchiveFileType.Partition && _rootFolder != null)
			{
				File = _rootFolder.RawContent;
				return;
			}
			if (FileType == ArchiveFileType.File)
			{
				File = null;
			}
		}

		private void onPropertyChanged()
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				// The descriptor's Name serves as the changed property name.
				handler(this, new PropertyChangedEventArgs(Name));
			}
		}
	}
}
