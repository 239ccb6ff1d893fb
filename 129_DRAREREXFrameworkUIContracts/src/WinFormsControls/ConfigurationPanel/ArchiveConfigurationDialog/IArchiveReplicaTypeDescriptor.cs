/*
 * Describes one replica for the archive editor, a link from a replication source to an archive.
 * Camera choice is reactive. SourceCameras streams the cameras on offer as changes keyed by
 * string. UpdateSelectedCameras edits the selection through a DynamicData source updater.
 * SelectedCamerasChanged streams the result, and SelectedCameras gives it as an array. Requests to
 * bind replicas or to set an automatic write rule go out as observables for a listener.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DynamicData;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;


namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IArchiveReplicaTypeDescriptor : IBaseObjectDescriptor, IFriendlyNamedObject, IComparable<IArchiveReplicaTypeDescriptor>
    {
        IArchiveTypeDescriptor Archive { get; }

        IReplicationSource Source { get; }

        bool IsBound { get; set; }

        /// <summary>
        /// ReplicationMode is typed object to match the object half of each ReplicationModeValues
        /// pair.
        /// </summary>
        object ReplicationMode { get; set; }

        double SpecificFps { get; set; }

        IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> SourceCameras { get; }

        string[] SelectedCameras { get; }

        void UpdateSelectedCameras(Action<ISourceUpdater<IVideoSourceUnitTypeDescriptor, string>> updateAction);

        IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> SelectedCamerasChanged { get; }

        IObservableValue<IList<Pair<string, object>>> ReplicationModeValues { get; }

        IList<Pair<string, double>> FpsValues { get; }

        IObservable<IList<Norvivio.Bl.Config.Unit>> BindReplicasToArchiveRequired { get; }

        IObservable<SetWriteArchiveAutomaticRuleEventArgs> SetWriteArchiveAutomaticRuleRequired { get; }

        Task SaveAsync();

        // The property cache's state, as 016's BaseObjectDescriptor keeps it (053's editor binds once it is filled)
        bool IsPropertyCollectionInitialized { get; }

        IObservable<System.Reactive.Unit> PropertiesInitialized { get; }
    }
}
