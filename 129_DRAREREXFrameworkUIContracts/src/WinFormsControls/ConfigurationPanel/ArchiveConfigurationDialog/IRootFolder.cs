/*
 * Describes a root folder with settable space info and a free-folder source. The source is an Rx
 * connectable observable of int, so it emits only after Connect, and it keeps its folders in a
 * read-only observable collection.
 */
using DynamicData;

using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IRootFolder : IBaseObjectDescriptor
    {
        Norvivio.Bl.Config.FileInfo Folder { get; }

        Norvivio.Bl.Config.SpaceInfo SpaceInfo { get; set; }
    }

    public interface IFreeRootFoldersDataSource : System.Reactive.Subjects.IConnectableObservable<int>
    {
        System.Collections.ObjectModel.ReadOnlyObservableCollection<IRootFolder> RootFolders { get; }
    }
}
