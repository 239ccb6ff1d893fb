/*
 * Describes the archive descriptors the archive dialog edits. IBaseArchiveTypeDescriptor holds
 * what any archive has: identity, colour, file system, schema, and volumes both as a plain
 * sequence and as a DynamicData change stream. It also holds free root folders and calls that add
 * cloud or domestic volumes or fetch a root folder's space info, which can be cancelled.
 * INewArchiveTypeDescriptor is an archive still to be saved, so its Save returns the resulting
 * unit descriptor. IArchiveTypeDescriptor is an existing archive that is also a replication
 * source. It adds camera bindings and replicas as keyed observable caches, mode and frame-rate
 * choice lists, and a Save with no result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Reactive;
using System.Threading.Tasks;
using System.Threading;

using DynamicData;


using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;


using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Services;


namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Gives a single string; IBaseArchiveTypeDescriptor inherits it, so every archive descriptor
    /// must supply one.
    /// </summary>
    public interface IAttentionFormattingMessage
    {
        string AttentionFormattingMessage();
    }

    public interface IBaseArchiveTypeDescriptor : IBaseObjectDescriptor, IEditorBindable, IFriendlyNamedObject, IAttentionFormattingMessage
    {
        string Domain { get; }

        Color ArchiveColor { get; set; }

        string ArchiveName { get; }

        EArchiveFileSystemType FileSystemType { get; }

        string StorageType { get; }

        ArchiveVolumeSchema Schema { get; }

        INodeRemoteFileSystem FileSystem { get; }

        IEnumerable<IArchiveVolume> VolumeCollection { get; }

        IObservable<IChangeSet<IArchiveVolume>> Volumes { get; }

        IFreeRootFoldersDataSource FreeRootFolders { get; }

        /// <summary>
        /// Carries the child descriptor as key and its property-change arguments as value, so one
        /// handler on the archive hears changes in any child.
        /// </summary>
        event KeyValueDataEventHandler<IBaseObjectDescriptor, ObjectPropertyChangedEventArgs> ChildObjectPropertyChanged;

        void CreateNewCloudVolume();

        void CreateNewDomesticVolume(Norvivio.Bl.Config.FileInfo rootFolder);

        Task<Norvivio.Bl.Config.SpaceInfo> GetRootFolderSpaceInfoAsync(Norvivio.Bl.Config.FileInfo rootFolder, CancellationToken token);
    }

    public interface INewArchiveTypeDescriptor : IBaseArchiveTypeDescriptor
    {
        Task<IArchiveUnitTypeDescriptor> Save(CancellationToken token = default);
    }

    public interface IArchiveTypeDescriptor : IBaseArchiveTypeDescriptor, IReplicationSource
    {
        bool IsArchiveReplicationAvailable { get; }

        IArchiveUnitTypeDescriptor Unit { get; }

        bool RemoveVolumeFiles { get; set; }

        bool IsFailoverMode { get; }

        void StartUpdateVolumeStates();

        void StopUpdateVolumeStates();

        IObservableCache<ICameraToArchiveBindingTypeDescriptor, string> CameraBindings { get; }

        IObservableCache<IArchiveReplicaTypeDescriptor, string> ReplicaSources { get; }

        IObservableValue<IList<Pair<string, object>>> RecordModeValues { get; }

        IObservableValue<IList<Pair<string, object>>> ReplicationModeValues { get; }

        IList<Pair<string, double>> FpsValues { get; }

        IList<Pair<string, bool>> DetectorStoryboardsValues { get; }

        bool ReplicasCollapsed { get; set; }

        Task Save(CancellationToken token = default);
    }
}
