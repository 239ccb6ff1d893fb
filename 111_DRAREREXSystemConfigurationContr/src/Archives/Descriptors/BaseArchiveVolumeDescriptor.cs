/*
 * Describes one archive volume for the configuration UI, pairing a remote file and its file type
 * with the archive type descriptor that owns it. The volume's color comes from that descriptor,
 * and changes the descriptor reports reach subclasses through the OnArchivePropertyChanged hook.
 * Property changes on the volume itself are re-raised as PropertyChanged. Disposal disconnects the
 * network object that holds the file before the base cleanup runs.
 */
using System.ComponentModel;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;

using IArchiveVolume = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.Older.IArchiveVolume;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public abstract partial class BaseArchiveVolumeDescriptor : BaseObjectDescriptor, IArchiveVolume
    {
        private RemoteFile _archiveFile;
        private ArchiveFileType _fileType;

        /// <summary>
        /// The archive descriptor is both the base parent and the source of archive-level change
        /// events; the handler subscribed here passes those events on to OnArchivePropertyChanged.
        /// </summary>
        protected BaseArchiveVolumeDescriptor(string volumeName, ICommonArchiveTypeDescriptor archiveDescriptor, RemoteFile archiveFile, ArchiveFileType fileType)
            : base(false, archiveDescriptor)
        {
            this.Name = volumeName;
            this.ArchiveDescriptor = archiveDescriptor;
            this.ArchiveDescriptor.ObjectPropertyChanged += archiveDescriptor_ObjectPropertyChanged;
            this._archiveFile = archiveFile;
            this._fileType = fileType;
        }


        protected ICommonArchiveTypeDescriptor ArchiveDescriptor { get; private set; }

        public string Name { get; private set; }

        public Color ArchiveColor
        {
            get { return this.ArchiveDescriptor.ArchiveColor; }
        }

        public virtual EArchiveType ArchiveType { get; set; }
        public virtual bool ShouldBeFormatted { get; set; }

        public virtual RemoteFile File
        {
            get { return this._archiveFile; }
            set { this._archiveFile = value; }
        }

        public virtual ArchiveFileType FileType
        {
            get { return this._fileType; }
            set { this._fileType = value; }
        }

        public virtual long ArchiveSizeInBytes { get; set; }

        public long FreeSpace { get; protected set; }
        public long UsedSpace { get; protected set; }
        public long TotalSpace { get; protected set; }


        /// <summary>
        /// Subclasses supply the editor control for their kind of volume, built through the given
        /// factory.
        /// </summary>
        public abstract IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory);

        public event PropertyChangedEventHandler PropertyChanged;

        public override void Dispose()
        {
            WNetObject parentObject;

            // The network object reached through File is disconnected before base disposal; when
            // there is no file, or its parent is of another type, nothing is disconnected.
            if (this.tryGetParentWNetObject(out parentObject))
            {
                parentObject.Disconnect();
            }

            base.Dispose();
        }

        /// <summary>
        /// Returns true only when File is set and its Parent is a WNetObject. Any exception thrown
        /// while reading Parent is swallowed and reported as false, so Dispose does not fail at
        /// this step.
        /// </summary>
        private bool tryGetParentWNetObject(out WNetObject parent)
        {
            parent = null;

            if (this.File == null)
            {
                return false;
            }

            try
            {
                parent = this.File.Parent as WNetObject;
                return (parent != null);
            }
                // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }

            return false;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            CallHelper.Call(this.PropertyChanged, this, propertyName);
        }

        /// <summary>
        /// Empty hook that subclasses override to react to changes on the owning archive
        /// descriptor.
        /// </summary>
        protected virtual void OnArchivePropertyChanged(ObjectPropertyChangedEventArgs e)
        {
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            base.OnObjectPropertyChanged(args);

            // Re-raises each object property change as PropertyChanged with the same property
            // name, so listeners that bind through IArchiveVolume see it.
            OnPropertyChanged(args.PropertyName);
        }

        private void archiveDescriptor_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            OnArchivePropertyChanged(e);
        }
    }
}
