/*
 * Describes a host's summary in the archive dialog. It exposes its node unit, its archives and
 * cameras as keyed observable caches, its space info, a change stream of root folders with their
 * space, a stream of archive space allocations, and a save.
 */
using System;
using Norvivio.Bl.Config;

using DynamicData;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IHostSummaryInfoTypeDescriptor : IBaseObjectDescriptor, IEditorBindable
    {
        IUnitTypeDescriptor NodeUnit { get; }

        IObservableCache<IArchiveUnitTypeDescriptor, string> Archives { get; }

        IObservableCache<IVideoSourceUnitTypeDescriptor, string> Cameras { get; }

        SpaceInfo SpaceInfo { get; }

        IObservable<IChangeSet<IRootFolderSpaceInfoDescriptor, string>> RootFolders { get; }

        IObservable<ArchiveSpaceAllocation> ArchiveSpaceAllocation { get; }

        void Save();
    }
}
