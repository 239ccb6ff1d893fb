using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;
using global::System.Drawing;
using global::System.Linq;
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
    /// The older archive descriptor (the base of ArchiveTemplateTypeDescriptor; the built BaseArchiveDescriptor is the
    /// unit-based one): an archive of a host made from its settings, whose volumes are the host's shared folders for a
    /// remote archive and its raw disks and folders otherwise, made again when the archive's type changes; a volume's
    /// change is told as a change of a child.
    /// </summary>
    public abstract class BaseCommonArchiveDescriptor : BaseObjectDescriptor, ICommonArchiveTypeDescriptor
    {
        private IList<IArchiveVolume> _volumes;

        protected BaseCommonArchiveDescriptor(bool isCreating, object wrappedObject)
            : base(isCreating, wrappedObject)
        {
        }

        public abstract string ArchiveName { get; set; }

        public abstract Color ArchiveColor { get; set; }

        public abstract EArchiveType ArchiveType { get; set; }

        public IHost Host { get; protected set; }

        public bool IsDeleteVolumeAvailable { get; private set; }

        public IEnumerable<IArchiveVolume> Volumes => _volumes ?? (_volumes = createVolumes());

        public event EventHandler<CollectionChangeEventArgs> VolumeCollectionChanged;

        public event KeyValueDataEventHandler<IBaseObjectDescriptor, ObjectPropertyChangedEventArgs> ChildObjectPropertyChanged;

        public abstract IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory);

        protected abstract IEnumerable<IArchiveVolume> CreateSharedVolumes();

        protected abstract IEnumerable<IArchiveVolume> CreateRawVolumes();

        protected abstract IEnumerable<IArchiveVolume> CreateFolderVolumes();

        /// <summary>
        /// A NAS volume is a share of the host's file system, which neither host serves (IHost.FileSystem).
        /// </summary>
        public void CreateNasVolume(string path, string login, string pwd)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A volume may be deleted when one of the archive's used volumes may be.
        /// </summary>
        public void UpdateDeleteVolumeAvailability()
        {
            IsDeleteVolumeAvailable = Volumes.OfType<IUsedArchiveVolume>().Any(volume => volume.CanBeDeleted);
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            base.OnObjectPropertyChanged(args);
            if (args.PropertyName == "ArchiveType" && _volumes != null)
            {
                releaseVolumes();
                _volumes = null;
                CallHelper.Call(VolumeCollectionChanged, this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            }
        }

        public override void Dispose()
        {
            if (_volumes != null)
                releaseVolumes();
            base.Dispose();
        }

        private IList<IArchiveVolume> createVolumes()
        {
            var volumes = (ArchiveType == EArchiveType.Remote ? CreateSharedVolumes() : CreateRawVolumes().Concat(CreateFolderVolumes()))
                .OrderBy(volume => volume.Name).ToList();
            volumes.ForEach(volume => volume.ObjectPropertyChanged += volume_ObjectPropertyChanged);
            return volumes;
        }

        private void releaseVolumes()
        {
            foreach (var volume in _volumes)
            {
                volume.ObjectPropertyChanged -= volume_ObjectPropertyChanged;
                volume.Dispose();
            }
        }

        private void volume_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            UpdateEditingStatus();
            CallHelper.Call(ChildObjectPropertyChanged, this, (IBaseObjectDescriptor)sender, e);
        }
    }
}
