using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    /// <summary>
    /// A volume of an archive on a node's own storage (a file, a partition or a whole root folder), as the archive
    /// tab edits it: in use by the archive (UsedArchiveDomesticVolumeDescriptor) or still to be made
    /// (UnusedArchiveDomesticVolumeDescriptor). Its size is the VolumeSize property; the space figures are those of
    /// the disk or folder it lies on.
    /// </summary>
    public abstract class BaseArchiveDomesticVolumeDescriptor : BaseObjectDescriptor, IArchiveDomesticVolume
    {
        private ArchiveFileType _fileType;
        private FileInfo _file;
        private SpaceInfo _diskSpaceInfo;
        private bool _shouldBeFormatted;

        protected BaseArchiveDomesticVolumeDescriptor(FileInfo rootFolder, IBaseArchiveTypeDescriptor archiveDescriptor,
                                                      IArchiveVolumeUnitTypeDescriptor unit, FileInfo file)
            : base(unit == null, archiveDescriptor)
        {
            RootFolder = rootFolder;
            ArchiveDescriptor = archiveDescriptor;
            _file = file;
            // A property turning invalid or valid again changes the editing status; the editor then reads the summary.
            EditingStatusChanged += (sender, args) => OnPropertyChanged(nameof(ValidationSummary));
        }

        protected IBaseArchiveTypeDescriptor ArchiveDescriptor { get; }

        public abstract string VolumeId { get; }

        public string Name { get; protected set; }

        public FileInfo RootFolder { get; }

        public EArchiveFileSystemType FileSystemType => ArchiveDescriptor.FileSystemType;

        public INodeRemoteFileSystem FileSystem => ArchiveDescriptor.FileSystem;

        public ulong CapacityBytes
        {
            get => GetPropertyValue<ulong>(PropertyName.VolumeSize);
            set => SetPropertyValue(PropertyName.VolumeSize, value);
        }

        public virtual bool ShouldBeFormatted
        {
            get => _shouldBeFormatted;
            set => SetAndRaise(ref _shouldBeFormatted, value, (string)PropertyName.Format);
        }

        public virtual string EncryptionKey
        {
            get => GetPropertyValue<string>(PropertyName.AesKeyHex);
            set => SetPropertyValue(PropertyName.AesKeyHex, value ?? string.Empty);
        }

        public virtual ArchiveFileType FileType
        {
            get => _fileType;
            set => SetAndRaise(ref _fileType, value);
        }

        public virtual FileInfo File
        {
            get => _file;
            set => SetAndRaise(ref _file, value);
        }

        public bool IsSmbShare => (RootFolder ?? File)?.IsSmbShare ?? false;

        /// <summary>
        /// The size can be set only for a volume that is a file of its own.
        /// </summary>
        public virtual bool IsVolumeSizeEditorEnabled => FileType == ArchiveFileType.File;

        /// <summary>
        /// The disk or folder the volume lies on.
        /// </summary>
        public SpaceInfo DiskSpaceInfo
        {
            get => _diskSpaceInfo;
            protected set => SetAndRaise(ref _diskSpaceInfo, value);
        }

        public ulong FreeSpace { get; protected set; }

        public ulong UsedSpace { get; protected set; }

        public ulong TotalSpace { get; protected set; }

        /// <summary>
        /// The invalid properties, each as its name and its error text (the volume editor marks the file and size
        /// fields by the name).
        /// </summary>
        public IEnumerable<Pair<string, string>> ValidationSummary =>
            Properties.Where(property => property.EditingStatus == EditingStatus.Invalid)
                      .Select(property => new Pair<string, string>(property.Name, property.ErrorMessage))
                      .ToList();

        public abstract IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory);

        /// <summary>
        /// Reads again the space of the root folder the volume lies on; a volume outside any root folder keeps its
        /// figures.
        /// </summary>
        public async Task UpdateVolumeSpaceInfoAsync(CancellationToken token)
        {
            if (RootFolder == null)
            {
                return;
            }

            var spaceInfo = await ArchiveDescriptor.GetRootFolderSpaceInfoAsync(RootFolder, token).ConfigureAwait(false);
            await CallHelper.AsyncInvoke(() => UpdateSpaceInfo(spaceInfo)).ConfigureAwait(false);
        }

        protected virtual void UpdateSpaceInfo(SpaceInfo spaceInfo)
        {
            TotalSpace = spaceInfo.CapacityBytes;
            FreeSpace = spaceInfo.FreeBytes;
            UsedSpace = spaceInfo.CapacityBytes - spaceInfo.FreeBytes;
            DiskSpaceInfo = spaceInfo;
        }

        /// <summary>
        /// Two domestic volumes are the same when they lie in the same file.
        /// </summary>
        public virtual bool Equals(IArchiveDomesticVolume other)
        {
            return other != null && (ReferenceEquals(this, other) || File != null && other.File != null && File.Path == other.File.Path);
        }

        public override bool Equals(object obj)
        {
            return obj is IArchiveDomesticVolume other && Equals(other);
        }

        public override int GetHashCode()
        {
            return File?.Path?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Volumes in use come before new ones, then by name, as the cloud volumes.
        /// </summary>
        public int CompareTo(IArchiveVolume other)
        {
            var compareValue = IsCreating == other.IsCreating ? 0 : IsCreating ? 1 : -1;
            return compareValue != 0 ? compareValue : string.Compare(Name, other.Name, StringComparison.CurrentCulture);
        }
    }
}
