/*
 * Models one candidate volume, either a raw disk file or a folder, that can host an archive. It
 * exposes FileType, Size, Volume and Format as property-grid values and keeps them consistent
 * while the user edits. Changing FileType runs a sequence with events suppressed: it picks the
 * current file, recomputes the formatting options and sets the archive size, then raises a single
 * FileType change. Setting File falls back to a default archive file named from the archive
 * colour, then refreshes size and formatting. Every property change also rebuilds a list of
 * invalid property names paired with their error messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

using IArchiveVolume = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.Older.IArchiveVolume;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    /// <summary>
    /// Raw-disk instances hold _rawFile and folder instances hold _rootFolder, and the other field
    /// stays null; later code branches on which one is set.
    /// </summary>
    public sealed class ArchiveVolumeTypeDescriptor : BaseArchiveVolumeDescriptor, IUnusedArchiveVolume
    {
        private readonly RemoteFile _rawFile;
        private readonly RemoteFolder _rootFolder;
        /// <summary>
        /// Rebuilt from scratch on each property change as name/error-message pairs for properties
        /// whose status is Invalid.
        /// </summary>
        private readonly List<Pair<string, string>> _validationSummary = new List<Pair<string, string>>();

        private bool _shouldBeFormatted;
        /// <summary>
        /// Either an existing file with the default name in the root folder or a template for one
        /// not yet created; it stays null for raw disks.
        /// </summary>
        private RemoteFile _defaultFile;
        /// <summary>
        /// True while the selected File is _defaultFile; it decides whether the default is
        /// regenerated on a switch to Plain or a colour change, and whether the initial size is
        /// capped.
        /// </summary>
        private bool _isDefaultFileSelected;
        /// <summary>
        /// While true, OnObjectPropertyChanged returns at once, so the intermediate changes made
        /// during a FileType switch raise nothing.
        /// </summary>
        private bool _suppressPropertyChangeEvents;

        /// <summary>
        /// Raw-disk volume: the whole file counts as free space, so used space is 0 and total
        /// equals the file size; only partition selection is enabled.
        /// </summary>
        public ArchiveVolumeTypeDescriptor(ICommonArchiveTypeDescriptor archiveDescriptor, RemoteFile rawFile)
            : this(rawFile.GetName(), archiveDescriptor, isRawDisk: true)
        {
            _rawFile = rawFile;
            CanSelectPartition = true;

            UsedSpace = 0;
            FreeSpace = _rawFile.GetSize();
            TotalSpace = FreeSpace;
        }

        /// <summary>
        /// Folder volume: the space figures come from the folder, and only file selection is
        /// enabled.
        /// </summary>
        public ArchiveVolumeTypeDescriptor(ICommonArchiveTypeDescriptor archiveDescriptor, RemoteFolder rootFolder)
            : this(rootFolder.GetName(), archiveDescriptor, isRawDisk: false)
        {
            _rootFolder = rootFolder;
            UsedSpace = _rootFolder.GetUsedSpace();
            FreeSpace = _rootFolder.GetFreeSpace();
            TotalSpace = _rootFolder.GetTotalSpace();
            CanSelectFile = true;
        }

        /// <summary>
        /// Every instance starts as PlainDir, with formatting changeable.
        /// </summary>
        private ArchiveVolumeTypeDescriptor(string volumeName, ICommonArchiveTypeDescriptor archiveDescriptor,
            bool isRawDisk)
            : base(volumeName, archiveDescriptor, null, ArchiveFileType.PlainDir)
        {
            IsRawDisk = isRawDisk;
            CanChangeFormatting = true;
            InitializePropertyDescriptors();
        }

        public bool IsRawDisk { get; private set; }

        public override ArchiveFileType FileType
        {
            get { return base.FileType; }
            set
            {
                // Only a real change is acted on. The file is chosen first because the formatting
                // and size steps read it. The finally block lifts suppression and raises one
                // FileType change even if a step throws.
                if (FileType != value)
                {
                    beginFileTypeChange();
                    try
                    {
                        base.FileType = value;
                        SetPropertyValue("FileType", value);
                        setCurrentFile();
                        updateFormattingOptions();
                        setArchiveSizeForSelectedFileType();
                    }
                    finally
                    {
                        endFileTypeChange();
                    }
                }
            }
        }

        public override EArchiveType ArchiveType
        {
            // A shared root folder makes this a remote archive; raw disks and unshared folders are
            // local.
            get { return (_rootFolder != null) && _rootFolder.IsShared() ? EArchiveType.RemoteArchive : EArchiveType.LocalArchive; }
        }

        public bool IsSelected
        {
            get
            {
                // A volume counts as selected when a non-PlainDir type is chosen and its
                // local/remote kind matches the archive being configured.
                return FileType != ArchiveFileType.PlainDir
                       && ArchiveType == ArchiveDescriptor.ArchiveType;
            }
        }

        private bool ForceUpdateArhiveVolumePropertyValue { get; set; }

        public override long ArchiveSizeInBytes
        {
            get { return base.ArchiveSizeInBytes; }
            set
            {
                // The force flag lets updateArchiveSize push Size to the grid even when the value
                // is unchanged; it is cleared after that one push.
                if ((ArchiveSizeInBytes != value) || ForceUpdateArhiveVolumePropertyValue)
                {
                    base.ArchiveSizeInBytes = value;
                    SetPropertyValue("Size", ArchiveSizeInBytes);
                    ForceUpdateArhiveVolumePropertyValue = false;
                }
            }
        }

        public override bool ShouldBeFormatted
        {
            // Reports false whenever the volume is not selected, regardless of the stored flag.
            get { return IsSelected && _shouldBeFormatted; }
            set
            {
                // Keeps the current CanChangeFormatting. If formatting ends up off and a plain
                // file already exists, the size snaps back to that file's length.
                setFormattingOptions(value, CanChangeFormatting);

                if (!_shouldBeFormatted && (ExistingFileSize > 0))
                {
                    ArchiveSizeInBytes = ExistingFileSize;
                }
            }
        }

        public bool CanChangeFormatting { get; private set; }

        public bool IsFileSizeChangeEnabled
        {
            // Size is editable only for plain files that will be formatted.
            get { return FileType == ArchiveFileType.Plain && ShouldBeFormatted; }
        }

        public bool IsFormattingForbidden
        {
            get { return !ShouldBeFormatted && !CanChangeFormatting; }
        }

        public override RemoteFile File
        {
            get { return base.File; }
            set
            {
                // A null assignment falls back to the default file, which is still null for raw
                // disks.
                if (value == null)
                {
                    createDefaultFileIfNone();
                    value = _defaultFile;
                }

                if (File != value)
                {
                    base.File = value;
                    // Makes sure a default exists, so the comparison below can record whether the
                    // default is the one selected.
                    createDefaultFileIfNone();

                    _isDefaultFileSelected = File == _defaultFile;
                    // Both the size step and the formatting step read ExistingFileSize of the
                    // newly set file.
                    updateArchiveSize();
                    updateFormattingOptions();
                    SetPropertyValue("Volume", value);
                }
            }
        }

        public bool CanSelectFile { get; private set; }

        public bool CanSelectPartition { get; private set; }

        public bool ShouldChangeFileSize
        {
            get
            {
                // True when a plain file's current length differs from the requested size, e.g. a
                // 500,000,000-byte file with a Size of 1073741824.
                return (File != null)
                       && (FileType == ArchiveFileType.Plain)
                       && !(ExistingFileSize == ArchiveSizeInBytes);
            }
        }

        public long ExistingFileSize
        {
            get
            {
                // Returns 0 both when there is no file and for the Device and PlainDir types, so
                // callers read 0 as "no existing plain file".
                if ((File == null) || (FileType != ArchiveFileType.Plain))
                {
                    return 0;
                }

                return File.GetSize();
            }
        }

        public IEnumerable<Pair<string, string>> ValidationSummary
        {
            get { return _validationSummary; }
        }

        public override IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory)
        {
            return winFormsControlsFactory.CreateUnusedArchiveVolumeEditor();
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            // Both branches yield the same four descriptors.
            return IsRawDisk ? getFilePropertyDescriptors() : getFolderPropertyDescriptors();
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            // Skipped during a FileType change; endFileTypeChange raises the single change
            // afterwards.
            if (_suppressPropertyChangeEvents)
            {
                return;
            }

            base.OnObjectPropertyChanged(args);

            if (args.PropertyName == "FileType")
            {
                // On a switch to Plain with the default selected, the default is re-resolved,
                // reusing an existing file of that name if one is present.
                if (FileType == ArchiveFileType.Plain && _isDefaultFileSelected)
                {
                    createDefaultFile();
                    File = _defaultFile;
                }

                EditingStatus = HasChanges();
            }
        }

        protected override void OnArchivePropertyChanged(ObjectPropertyChangedEventArgs e)
        {
            // The default file name comes from the colour, so a colour change re-resolves a
            // selected default on a folder volume.
            if ((e.PropertyName == "Color") && !IsRawDisk && IsSelected && _isDefaultFileSelected)
            {
                createDefaultFile();
                File = _defaultFile;
            }

            if (e.PropertyName == "ArchiveType")
            {
                UpdateEditingStatus();
            }
        }

        protected override EditingStatus HasChanges()
        {
            // Unselected volumes never report changes.
            return !IsSelected ? EditingStatus.Unchanged : base.HasChanges();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // The summary is rebuilt before listeners are notified, so they read the current
            // errors.
            updateValidationSummary();

            base.OnPropertyChanged(propertyName);
        }

        protected override void Update()
        {
            base.Update();

            updateArchiveSize();
        }

        private void updateValidationSummary()
        {
            _validationSummary.Clear();

            // Every property is expected to be a PropertyDescriptorWrapper; Cast throws on any
            // other type.
            foreach (var propertyDescriptorWrapper in GetProperties()
                .Cast<PropertyDescriptorWrapper>()
                .Where(propertyDescriptorWrapper => propertyDescriptorWrapper.EditingStatus == EditingStatus.Invalid))
            {
                _validationSummary.Add(new Pair<string, string>(propertyDescriptorWrapper.Name,
                    propertyDescriptorWrapper.ErrorMessage));
            }
        }

        private IList<PropertyDescriptor> getFolderPropertyDescriptors()
        {
            return getFileSystemObjectPropertyDescriptors();
        }

        private IList<PropertyDescriptor> getFilePropertyDescriptors()
        {
            return getFileSystemObjectPropertyDescriptors();
        }

        private IList<PropertyDescriptor> getFileSystemObjectPropertyDescriptors()
        {
            var propertyDescriptors = new List<PropertyDescriptor>();

            // The initial values are FileType PlainDir, Size 0, Volume null and Format false.
            propertyDescriptors.Add(getPartitionTypePropertyDescriptor(ArchiveFileType.PlainDir));
            propertyDescriptors.Add(getArchiveSizePropertyDescriptor());
            propertyDescriptors.Add(getVolumeProperty());
            propertyDescriptors.Add(getVolumeShouldBeFormattedPropertyDescriptor());

            return propertyDescriptors;
        }

        private static PropertyDescriptor getArchiveSizePropertyDescriptor()
        {
            return new ValuePropertyDescriptor("Size", 0);
        }

        private static PropertyDescriptor getVolumeProperty()
        {
            return new ValuePropertyDescriptor("Volume", null);
        }

        private static PropertyDescriptor getPartitionTypePropertyDescriptor(ArchiveFileType archiveFileType)
        {
            return new ValuePropertyDescriptor("FileType", archiveFileType);
        }

        private static PropertyDescriptor getVolumeShouldBeFormattedPropertyDescriptor()
        {
            return new ValuePropertyDescriptor("Format", false);
        }

        private void updateArchiveSize()
        {
            // Raw disks keep their constructor figures; folders re-read their free and used space.
            if (_rootFolder != null)
            {
                FreeSpace = _rootFolder.GetFreeSpace();
                UsedSpace = _rootFolder.GetUsedSpace();
            }

            var existingFileSize = ExistingFileSize;
            // An existing file's bytes count as free for the archive. For example, used 10 GB,
            // free 5 GB and a 2 GB file give used 8 GB and free 7 GB, and Size is forced to 2 GB.
            if (existingFileSize > 0)
            {
                ForceUpdateArhiveVolumePropertyValue = true;
                ArchiveSizeInBytes = existingFileSize;
                UsedSpace -= existingFileSize;
                FreeSpace += existingFileSize;
            }
            else
            {
                // With no existing file, non-PlainDir types republish the current size, while
                // PlainDir resets it to 0.
                if (FileType != ArchiveFileType.PlainDir)
                {
                    SetPropertyValue("Size", ArchiveSizeInBytes);
                }
                else
                {
                    ArchiveSizeInBytes = 0;
                }
            }
        }

        private void updateFormattingOptions()
        {
            var shouldBeFormatted = false;
            var canChangeFormatting = true;

            // A plain file with no existing bytes must be formatted, and the option is locked; in
            // every other case formatting starts off and can be changed.
            if ((FileType == ArchiveFileType.Plain) && (ExistingFileSize == 0))
            {
                canChangeFormatting = false;
                shouldBeFormatted = true;
            }

            setFormattingOptions(shouldBeFormatted, canChangeFormatting);
        }

        private void setFormattingOptions(bool shouldBeFormatted, bool canChangeFormatting)
        {
            // Returns early when nothing changes, avoiding a redundant Format event. The
            // comparison uses ShouldBeFormatted, which is false while the volume is unselected.
            if ((ShouldBeFormatted == shouldBeFormatted) && (CanChangeFormatting == canChangeFormatting))
            {
                return;
            }

            _shouldBeFormatted = shouldBeFormatted;
            CanChangeFormatting = canChangeFormatting;

            SetPropertyValue("Format", shouldBeFormatted);
        }

        private void setArchiveSizeForSelectedFileType()
        {
            // Device takes the whole file's size, using the File that setCurrentFile has just
            // assigned.
            if (FileType == ArchiveFileType.Device)
            {
                ArchiveSizeInBytes = File.GetSize();
            }
            else if (FileType == ArchiveFileType.Plain && _isDefaultFileSelected)
            {
                // A fresh default plain file gets the free space capped at 1073741824 bytes. With
                // 5,000,000,000 bytes free it gets 1073741824; with 600,000,000 free it gets
                // 600,000,000.
                ArchiveSizeInBytes = Math.Min(FreeSpace, 1073741824L);
            }
            else
            {
                updateArchiveSize();
            }
        }

        private void setCurrentFile()
        {
            switch (FileType)
            {
                case ArchiveFileType.Device:
                    // For folder volumes _rawFile is null, so the File setter substitutes the
                    // default file; other types leave File unchanged.
                    File = _rawFile;
                    break;

                // Plain keeps a previously chosen file and falls back to the default only when
                // none is set.
                case ArchiveFileType.Plain:
                    if (File == null)
                    {
                        createDefaultFileIfNone();
                        File = _defaultFile;
                    }
                    break;
            }
        }

        private string getDefaultFileName()
        {
            // Spaces are removed from the colour name, e.g. "Dark Blue" gives archiveDarkBlue.afs.
            return string.Format("archive{0}.afs", ArchiveColor.Name.Replace(" ", ""));
        }

        private void createDefaultFileIfNone()
        {
            // Raw disks never get a default file.
            if ((_defaultFile == null) && !IsRawDisk)
            {
                createDefaultFile();
            }
        }

        private void createDefaultFile()
        {
            try
            {
                var defaultFileName = getDefaultFileName();
                // Reuses a file already present under the default name; otherwise a template
                // represents a file not yet created in the folder.
                var existingRemoteFile = _rootFolder.GetFileBy(defaultFileName);
                if (existingRemoteFile != null)
                {
                    _defaultFile = existingRemoteFile;
                }
                else
                {
                    _defaultFile = new RemoteFileTemplate(getDefaultFileName(), _rootFolder);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, leaving _defaultFile as it was.
                Log.Error(ex, "[ArchiveVolumeTypeDescriptor]: createDefaultFile");
            }
        }

        private void beginFileTypeChange()
        {
            _suppressPropertyChangeEvents = true;
        }

        private void endFileTypeChange()
        {
            _suppressPropertyChangeEvents = false;
            // Runs after suppression is lifted, so the handler does the default-file and
            // editing-status work once, with the final FileType.
            var propertyDescriptor = this["FileType"].Value;
            OnObjectPropertyChanged(new ObjectPropertyChangedEventArgs(propertyDescriptor, FileType));
        }
    }
}
